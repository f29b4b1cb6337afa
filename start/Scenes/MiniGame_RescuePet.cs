// The second mini-game, Pet Rescue: MiniGame_RescuePet shows its title while PrelodaerSceneController loads the game,
// mgPRmain, beside it. There columns of coloured boxes hold a pet on top; a tapped group of one colour collapses, the
// balloons clear a colour, and a pet left alone in its column is rescued.
using System;
using MiniGames;
using MiniGames.PetRescue;
using MiniGames.PetRescue.Balloons;
using MiniGames.PetRescue.Bonus;
using MiniGames.PetRescue.Box;
using MiniGames.PetRescue.PetCell;
using MiniGames.PetRescue.Progress;
using MiniGames.PetRescue.UI;
using PathologicalGames;
using UnityEngine;
using Zendanor;
using Zendanor.UICommon;

public static partial class SceneTable
{
    static readonly ColorEnum[] balloonColors = { ColorEnum.BLUE, ColorEnum.RED, ColorEnum.GREEN, ColorEnum.YELLOW };

    static void MiniGame_RescuePet()
    {
        var preloader = Obj("Preloader", typeof(PrelodaerSceneController));
        var title = Child(preloader, "Title", typeof(tk2dSprite));
        title.SetActive(false);
        Set(preloader.GetComponent<PrelodaerSceneController>(), ("title", title));
    }

    static void mgPRmain()
    {
        MiniGame(typeof(GameControllerPR), typeof(InputLogicRP), game =>
        {
            Set(game.GetComponent<GameControllerPR>(), ("MusicManager", Music<MG2MusicManager>(game)),
                ("mainCamera", GameObject.Find("Main Camera").GetComponent<Camera>()), ("LevelDifficulty", new[] {
                new LevelSettings(0, 4, 3, 0), new LevelSettings(1, 5, 4, 5), new LevelSettings(2, 6, 4, 5),
                new LevelSettings(3, 7, 5, 10), new LevelSettings(4, 8, 6, 10) }));
            Set(game.GetComponent<ScoreProgressAwardsManager>(), ("GameAwardsPacks", new[] { new ScoreAwardsSequence {
                Sequence = new System.Collections.Generic.List<ScoreAwardItem> { Target(1, AwardEnum.COOKIE, 3), Target(3, AwardEnum.TIME, 1), Target(5, AwardEnum.GEM, 1) },
                RepeatLast = RepeatAwardAfterMax.INCREASE_BY_1, RepeatIn = 3 } }));
            Obj("EffectStorage", typeof(MGResquePetEffectStorage));

            // the pools of the field's cells and of the progress preview, whose prefabs they spawn by name
            Obj(Constants.POOL_NAME_CUBES, typeof(SpawnPool));
            Prefab(Constants.POOL_CUBE, () => Cell(Constants.POOL_CUBE, typeof(BoxView), typeof(BoxController)));
            Prefab(Constants.POOL_BONUS, () => Cell(Constants.POOL_BONUS, typeof(BonusCellView), typeof(BonusCellController)));
            Obj(Constants.POOL_NAME_PETS, typeof(SpawnPool));
            Prefab(Constants.POOL_PET, () => Child(Cell(Constants.POOL_PET, typeof(PetCellView), typeof(PetCellController)), "Pet", typeof(Animator), typeof(AnimationPetController)));
            Obj(Constants.POOL_NAME_PROGRESS, typeof(SpawnPool));
            foreach (string name in new[] { Constants.POOL_PROGRESS_CUBE, Constants.POOL_PROGRESS_PET, Constants.POOL_PROGRESS_BONUS })
                Prefab(name, () =>
                {
                    var cell = Obj(name, typeof(tk2dSprite), typeof(ProgressCellController));
                    Set(cell.GetComponent<ProgressCellController>(), ("sprite", cell.GetComponent<tk2dSprite>()));
                });

            // the doll beside the field (loaded as the scene starts, before the field looks for it)
            var doll = Obj("DollLoader", typeof(DollLoader));
            Set(doll.GetComponent<DollLoader>(), ("cachedTransformParams", Child(doll, "DollPlace").transform));
            Prefab("Prefabs/Factory/Dolls/prf_006_Peanut", () => Obj("prf_006_Peanut", typeof(Animator), typeof(AnimationDollControllerExpansion)));

            // the field that scrolls to show a tall level, the box area in it, the preview and the pets' way out
            var field = Obj("GameField");
            var area = Child(field, "BoxArea", typeof(BoxAreaController), typeof(BoxAreaView));
            // the floor under the first row (the cells are a box wide, their rows a box apart from y 0) and the walls
            // beside the eight columns, solid, as high as the tallest level
            foreach (var (name, x, y, size) in new[] { ("Floor", 0f, -1f, new Vector3(8f, 1f, 1f)), ("WallLeft", -4.5f, 19f, new Vector3(1f, 40f, 1f)), ("WallRight", 4.5f, 19f, new Vector3(1f, 40f, 1f)) })
            {
                var solid = Child(field, name, typeof(BoxCollider));
                solid.transform.localPosition = new Vector3(x, y, 0f);
                solid.GetComponent<BoxCollider>().size = size;
            }
            Set(area.GetComponent<BoxAreaController>(), ("HeightGameFieldInBoxes", 8));
            var progress = Obj("ProgressArea", typeof(ProgressAreaController));
            progress.transform.position = new Vector3(-8f, 0f, 0f);
            Set(progress.GetComponent<ProgressAreaController>(), ("boxWidth", 0.2f), ("interval", 0.02f));
            var pets = Obj("PetsArea");
            pets.transform.position = new Vector3(7f, 0f, 0f);
            Set(area.GetComponent<BoxAreaView>(), ("boxWidth", 1f), ("interval", 0.1f), ("tutorHand", Child(field, "TutorHand", typeof(tk2dSprite))),
                ("ProgressAreaController", progress.GetComponent<ProgressAreaController>()), ("PetsArea", pets.transform));

            // the balloons: a button and a counter a colour, the ad's TV icon, the balloon that flies in, the tutor's hand
            var panel = Child(GameObject.Find("GUIMiniGame"), "BalloonsPanel", typeof(BalloonsPanelView), typeof(BalloonsPanelController));
            panel.transform.localPosition = new Vector3(0f, -3.5f, 0f);
            var view = panel.GetComponent<BalloonsPanelView>();
            foreach (var color in balloonColors)
            {
                string c = color.ToString().Substring(0, 1) + color.ToString().Substring(1).ToLower();
                var balloon = Button(panel, "Balloon" + c, panel.transform, "OnBalloonClick" + c).gameObject;
                balloon.transform.localPosition = new Vector3(-3f + 2f * Array.IndexOf(balloonColors, color), 0f, 0f);
                var flying = Child(panel, "AnimatedBalloon" + c, typeof(tk2dSprite));
                flying.SetActive(false);
                Set(view, ("text" + c, Child(balloon, "Count", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()),
                    ("iconTV" + c, Child(balloon, "IconTV", typeof(tk2dSprite)).GetComponent<tk2dSprite>()), ("animatedBalloon" + c, flying.GetComponent<tk2dSprite>()));
            }
            var hand = Child(panel, "Hand");
            hand.SetActive(false);
            Set(view, ("hand", hand.transform));

            // the balloon shop: a row a colour, sold for gems
            var shop = MiniGamePopup("PopupBalloonShop", typeof(PopupBalloonShopController));
            Button(shop, "BtnExit", shop.transform, "OnExit");
            var rows = new AbsractShopPopupItem[balloonColors.Length];
            var models = new PopupBalloonItemModel[balloonColors.Length];
            for (int i = 0; i < balloonColors.Length; i++)
            {
                var row = Child(shop, "Item" + balloonColors[i], typeof(PopupBalloonItem));
                var rowButton = Button(row, "BtnBuy" + balloonColors[i], row.transform, "OnClick");
                rowButton.gameObject.AddComponent<GUIButtonViewHolder>();
                Child(rowButton.gameObject, "Label", typeof(tk2dTextMesh));
                Set(row.GetComponent<PopupBalloonItem>(), ("Button", rowButton.GetComponent<GUIButtonViewHolder>()));
                rows[i] = row.GetComponent<PopupBalloonItem>();
                models[i] = new PopupBalloonItemModel { type = balloonColors[i], count = 10, price = 3 };
            }
            Set(shop.GetComponent<PopupBalloonShopController>(), ("items", rows), ("itemModels", models));
        });
    }

    /// <summary>A cell of the field as its pool spawns it: a body that falls in its column, its sprite, its view and controller.</summary>
    static GameObject Cell(string name, Type view, Type controller)
    {
        var cell = Obj(name, typeof(BoxCollider), typeof(Rigidbody), typeof(tk2dSprite), view, controller);
        Set((Component)cell.GetComponent(view), ("sprite", cell.GetComponent<tk2dSprite>()));
        return cell;
    }
}
