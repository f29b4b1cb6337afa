// The first mini-game: MiniGame_Pancakes, a match-three board whose gathered ingredients bake a pancake tower.
using System;
using MiniGames;
using MiniGames.Pancakes;
using MiniGames.Pancakes.Box;
using MiniGames.Pancakes.Ingredient;
using MiniGames.Pancakes.Pancake;
using MiniGames.Pancakes.UI;
using PathologicalGames;
using UnityEngine;
using Zendanor;
using Zendanor.UICommon;

public static partial class SceneTable
{
    /// <summary>
    /// Builds the first mini-game's scene: every object below is created inside the callback handed
    /// to MiniGame together with the game controller and input types.
    /// </summary>
    static void MiniGame_Pancakes()
    {
        MiniGame(typeof(GameControllerPancakes), typeof(InputLogicPan), game =>
        {
            Set(game.GetComponent<GameControllerPancakes>(), ("MusicManager", Music<MG1MusicManager>(game)));
            // One award sequence with score targets 10, 20 and 30 in rising order (cookies 3, time
            // 1, cookies 5); RepeatLast and RepeatIn govern what follows once the last target is
            // passed.
            Set(game.GetComponent<ScoreProgressAwardsManager>(), ("GameAwardsPacks", new[] { new ScoreAwardsSequence {
                Sequence = new System.Collections.Generic.List<ScoreAwardItem> { Target(10, AwardEnum.COOKIE, 3), Target(20, AwardEnum.TIME, 1), Target(30, AwardEnum.COOKIE, 5) },
                RepeatLast = RepeatAwardAfterMax.INCREASE_BY_1, RepeatIn = 15 } }));
            Obj("EffectStorage", typeof(MG1EffectStorage));

            // the pool of boxes, their backs and the baked pancakes, whose prefabs it spawns by name
            Obj("pool_ingredients", typeof(SpawnPool));
            Prefab("Ingredient", () =>
            {
                var box = Obj("Ingredient", typeof(BoxCollider), typeof(tk2dSprite), typeof(BoxView), typeof(BoxController));
                Set(box.GetComponent<BoxView>(), ("sprite", box.GetComponent<tk2dSprite>()));
            });
            Prefab("IngredientBack", () => Obj("IngredientBack", typeof(tk2dSprite)));
            // Eight result prefabs come out of these loops: four pancake kinds, each plain and
            // with the x2 suffix.
            foreach (PancakeEnum cake in new[] { PancakeEnum.COMMON, PancakeEnum.BERRY, PancakeEnum.SYRUP, PancakeEnum.BERRYSYRUP })
                foreach (string mixer in new[] { "", "x2" })
                {
                    // Declared inside the inner loop so that each Prefab lambda captures its own
                    // name; a kind whose enum value is 2 gives pancakeResult2 and then
                    // pancakeResult2x2.
                    string name = "pancakeResult" + (int)cake + mixer;
                    Prefab(name, () => Child(Obj(name, typeof(PancakesStorageItem)), "Model", typeof(tk2dSprite)));
                }

            // the board and the ingredient panel whose slots the gathered boxes fly to
            var panel = Obj("IngredientPanel", typeof(IngredientPanelController), typeof(IngredientPanelView));
            // Indexed by the ingredient's enum value, so EGG through BERRY must cast to 0..4; a
            // larger value throws IndexOutOfRangeException in the loop below.
            var slot = new Transform[5];
            foreach (IngredientEnum ing in new[] { IngredientEnum.EGG, IngredientEnum.FLOUR, IngredientEnum.WATER, IngredientEnum.SYRUP, IngredientEnum.BERRY })
            {
                // Turns the enum name into its capitalised form, EGG giving Egg, so the child is
                // spriteEgg and the view field set below carries that same name.
                string name = ing.ToString().Substring(0, 1) + ing.ToString().Substring(1).ToLower();
                slot[(int)ing] = Child(panel, "sprite" + name, typeof(tk2dSprite)).transform;
                // Slots sit 2 apart around the panel's centre: values 0 to 4 give x = -4, -2, 0,
                // 2, 4.
                slot[(int)ing].localPosition = new Vector3(-4f + 2f * (int)ing, 0f, 0f);
                Set(panel.GetComponent<IngredientPanelView>(), ("sprite" + name, slot[(int)ing].GetComponent<tk2dSprite>()));
            }
            var field = Obj("Board");
            var board = Child(field, "BoxArea", typeof(BoxAreaController), typeof(BoxAreaView));
            Set(board.GetComponent<BoxAreaController>(), ("HeightGameFieldInBoxes", 10));    // every row the view builds is played
            // IngredientPrefab is loaded by the name Ingredient, the name the box prefab above is
            // given; animationTargets points each ingredient at its panel slot from the loop
            // above.
            Set(board.GetComponent<BoxAreaView>(), ("IngredientPrefab", Resources.Load<GameObject>("Ingredient")),
                ("CellSelector", Child(field, "CellSelector", typeof(tk2dSprite))), ("HandTutor", Child(field, "HandTutor", typeof(tk2dSprite))), ("animationTargets", new AnimationHelper {
                HomeEgg = slot[(int)IngredientEnum.EGG], HomeFlour = slot[(int)IngredientEnum.FLOUR], HomeWater = slot[(int)IngredientEnum.WATER],
                HomeSyrup = slot[(int)IngredientEnum.SYRUP], HomeBerry = slot[(int)IngredientEnum.BERRY] }));

            // the pancake tower, its ruler and the fabric with its cow, doll and conveyor
            var storage = Obj("PancakesStorage", typeof(PancakesStorage));
            var ruler = Child(storage, "Ruler", typeof(RulerScript));
            var splash = Child(storage, "BonusSpawner", typeof(BonusSpawnerGUI));
            Set(splash.GetComponent<BonusSpawnerGUI>(), ("_bonusContainerPrf", BonusContainer()));
            Set(storage.GetComponent<PancakesStorage>(), ("Ruler", ruler.transform), ("RulerScript", ruler.GetComponent<RulerScript>()), ("_bonusSpawnerGUI", splash.GetComponent<BonusSpawnerGUI>()),
                ("NewHeightSplashes", new[] { Child(storage, "NewHeight1", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>(), Child(storage, "NewHeight2", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>() }));

            var fabric = Obj("PancakeFabric", typeof(PancakeFabric));
            var buy = Button(fabric, "BtnBuyPancakes", fabric.transform, "OnClickMy");
            buy.gameObject.AddComponent<GUIButtonViewHolder>();
            // Sends the click message to the button itself, where the GUIButtonViewHolder just
            // added sits, rather than to the fabric passed as target.
            buy.sendMessageTarget = buy.gameObject;
            Child(buy.gameObject, "Label", typeof(tk2dTextMesh));
            // ConvertAll over a fresh int[4] ignores the zeros and only sets the count: Child runs
            // four times, giving four transforms all named PancakePath.
            Set(fabric.GetComponent<PancakeFabric>(), ("PancakePath", Array.ConvertAll(new int[4], i => Child(fabric, "PancakePath", typeof(Transform)).transform)),
                ("btnBuyPancakes", buy.GetComponent<GUIButtonViewHolder>()),
                ("ConveyerScript", Animated(fabric, "Conveyer", typeof(ConveyerScript), typeof(UVScroller)).GetComponent<ConveyerScript>()),
                ("CowAnimatorController", Animated(fabric, "Cow", typeof(CowAnimatorController), typeof(AnimationPetController)).GetComponent<CowAnimatorController>()),
                ("DollAnimatorController", Animated(fabric, "Doll", typeof(DollAnimatorController), typeof(AnimationDollControllerExpansion)).GetComponent<DollAnimatorController>()));

            // the ingredient shop: a row an ingredient and the mixer
            var shop = MiniGamePopup("PopupShopIngredients", typeof(ShopPopupIngredientsController));
            Button(shop, "BtnExit", shop.transform, "OnExit");
            // Six rows and models indexed by each IngredientEnum value, so every value, MIXER
            // among them, must cast to 0..5.
            var rows = new AbsractShopPopupItem[6];
            var models = new ShopPopupIngredientItemModel[6];
            foreach (IngredientEnum ing in Enum.GetValues(typeof(IngredientEnum)))
            {
                var row = Child(shop, "Item" + ing, typeof(ShopPopupIngredientItem));
                var rowButton = Button(row, "BtnBuy" + ing, row.transform, "OnClick");
                rowButton.gameObject.AddComponent<GUIButtonViewHolder>();
                Child(rowButton.gameObject, "Label", typeof(tk2dTextMesh));
                Set(row.GetComponent<ShopPopupIngredientItem>(), ("Button", rowButton.GetComponent<GUIButtonViewHolder>()));
                rows[(int)ing] = row.GetComponent<ShopPopupIngredientItem>();
                bool mixer = ing == IngredientEnum.MIXER;
                // The mixer is the odd row: one for 5 gems on a red button; every other ingredient
                // sells five for 10 cookies on a pink button.
                models[(int)ing] = new ShopPopupIngredientItemModel { type = ing, count = mixer ? 1 : 5, price = mixer ? 5 : 10,
                    Currency = mixer ? BonusType.GEM : BonusType.COOKIE, ButtonColor = mixer ? ButtonColor.RED : ButtonColor.PINK };
            }
            // Rows and models share an index, so row i shows model i.
            Set(shop.GetComponent<ShopPopupIngredientsController>(), ("items", rows), ("itemModels", models));
        });
    }

    /// <summary>An animated part of the scenery: its prefab (the model with its animator) loaded as the scene starts.</summary>
    static GameObject Animated(GameObject parent, string name, Type controller, Type model)
    {
        // The controller type sits on the loader object itself, so callers can GetComponent it
        // from the returned object.
        var item = Child(parent, name, typeof(PrefabItemLoader), controller);
        // The asset path is MiniGames/Pancakes/ plus the name, so Cow gives
        // MiniGames/Pancakes/Cow, built from an object named CowModel with an Animator and the
        // given model component.
        Set(item.GetComponent<PrefabItemLoader>(), ("prefab", Asset("MiniGames/Pancakes/" + name, () => Obj(name + "Model", typeof(Animator), model))));
        return item;
    }
}
