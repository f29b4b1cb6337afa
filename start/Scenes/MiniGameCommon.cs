// What every mini-game scene holds of the shared layer (src/MiniGames): the common GUI, the game controller's
// object with the timer and the score awards, the main camera, the input controller that hands taps and swipes to the
// game's input logic, the menu (pause and exit, shop, leaderboard, task cloud), the time bar, the bonus animation and
// the popups that MiniGamePopupManager shows. A mini-game's scene file calls MiniGame with its controller, its input
// logic and a build of its own objects and popups (MiniGame_Pancakes.cs shows how).
using System;
using System.Collections.Generic;
using System.Reflection;
using MiniGames;
using UnityEngine;
using Zendanor;
using Zendanor.UICommon;

public static partial class SceneTable
{
    static GameObject miniGamePopups;

    /// <summary>
    /// A mini-game scene: the shared objects, then own(the controller's object) adds the game's own objects and
    /// popups (MiniGamePopup); the popup manager lists every popup of the scene, each hidden until it is shown.
    /// </summary>
    static void MiniGame(Type controller, Type input, Action<GameObject> own)
    {
        if (GameObject.Find("PersistentRoot") == null) UnityEngine.Object.DontDestroyOnLoad(PersistentRoot());
        CommonGUI();
        var game = Obj("GameController", controller, typeof(TimerController), typeof(ScoreProgressAwardsManager));
        var camera = Obj("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 4f, -20f);
        Set(Obj("InputController", typeof(ScreenRaycaster), input, typeof(InputController)).GetComponent<InputController>(), ("_camera", camera.GetComponent<Camera>()));

        var gui = Obj("GUIMiniGame");
        var menu = Child(gui, "MenuCommon", typeof(MinigamesCommonMenu));
        Set(menu.GetComponent<MinigamesCommonMenu>(), ("btnExit", MenuButton(menu, "BtnPause")), ("btnShop", MenuButton(menu, "BtnShop")),
            ("btnGameCenter", MenuButton(menu, "BtnGameCenter")));
        Child(menu, "ScorePlate");
        Cloud(Child(menu, "TaskCloud"));
        Child(gui, "TimeBar", typeof(ProgressBarManager));

        var bonus = Child(gui, "BonusAnimation", typeof(MGBonusGainedAnimation));
        var targets = new Transform[Enum.GetValues(typeof(AwardEnum)).Length];
        foreach (var award in new[] { AwardEnum.COOKIE, AwardEnum.GEM, AwardEnum.TIME, AwardEnum.LIFE })
            targets[(int)award] = Child(bonus, "Target" + award).transform;
        Set(bonus.GetComponent<MGBonusGainedAnimation>(), ("targets", targets), ("AnimationDuration", 1f), ("bonusSpawnerGUI", null), ("BonusItemPrefab", Asset("MiniGames/BonusItem", () => Obj("BonusItem", typeof(MGBonusAnimItem)))));

        miniGamePopups = Child(gui, "Popups", typeof(MiniGamePopupManager));
        var over = MiniGamePopup("PopupGameOver", typeof(MiniGameOverPopupController));
        Set(over.GetComponent<MiniGameOverPopupController>(), ("buttonExit", Button(over, "BtnExit", over.transform, "OnExit").transform),
            ("buttonReplay", Button(over, "BtnReplay", over.transform, "OnReplay").gameObject),
            ("cloud", Cloud(Child(over, "TaskCloud"))), ("animationScript", Child(over, "TaskComplete", typeof(TaskCloudCompleteAnimation)).GetComponent<TaskCloudCompleteAnimation>()));
        var pause = MiniGamePopup("PopupOnExit", typeof(PopupOnExitController));
        Button(pause, "BtnPlay", pause.transform, "OnPlay");
        Button(pause, "BtnExit", pause.transform, "OnExit");
        Set(pause.GetComponent<PopupOnExitController>(), ("badge", Cloud(Child(pause, "TaskCloud"))));
        MiniGamePopup("PopupCountdown", typeof(CountdownAfterPausePopupController));
        var watch = MiniGamePopup("PopupWatch", typeof(WatchPopupController));
        Set(watch.GetComponent<WatchPopupController>(), ("watchButton", Button(watch, "BtnWatch", watch.transform, "OnWatchAdsClick").transform),
            ("closeButton", Button(watch, "BtnClose", watch.transform, "OnBtnClose").gameObject));
        var bonusPopup = MiniGamePopup("PopupGameBonus", typeof(GameBonusPopupController));
        Button(bonusPopup, "BtnBuy", bonusPopup.transform, "OnBuy");
        Button(bonusPopup, "BtnExit", bonusPopup.transform, "OnExit");
        Set(bonusPopup.GetComponent<GameBonusPopupController>(), ("watchButton", Button(bonusPopup, "BtnFree", bonusPopup.transform, "OnGetFree").transform));

        own(game);

        var popups = new List<IPopupController>();
        foreach (Transform popup in miniGamePopups.transform)
        {
            popups.Add(popup.GetComponent<IPopupController>());
            popup.gameObject.SetActive(false);
        }
        Set(miniGamePopups.GetComponent<MiniGamePopupManager>(), ("popupsList", popups.ToArray()));
    }

    /// <summary>The map's popups of the mini-games: the one that a mini-game's building opens (play or buy) and the one
    /// after a mini-game (play the next, buy its doll).</summary>
    static void MiniGamePrefabs()
    {
        Prefab("Prefabs/GUI/PopUp/prf_OpenMinigamePopup", () =>
        {
            var popup = Obj("prf_OpenMinigamePopup", typeof(OpenMinigamePopupView), typeof(OpenMinigamePopupController));
            var c = popup.GetComponent<OpenMinigamePopupController>();
            var buy = Button(popup, "BtnBuy", c, "OnPurchase");
            buy.gameObject.AddComponent<GUIButtonViewHolder>();
            Child(buy.gameObject, "Label", typeof(tk2dTextMesh));
            Set(popup.GetComponent<OpenMinigamePopupView>(), ("btnPlay", Button(popup, "BtnPlay", c, "OnPlay")), ("btnBuy", buy),
                ("Doll3D", Child(popup, "Doll3D", typeof(CharacterPrefabLoader)).GetComponent<CharacterPrefabLoader>()),
                ("Pet3D", Child(popup, "Pet3D", typeof(CharacterPrefabLoader)).GetComponent<CharacterPrefabLoader>()));
            Button(popup, "BtnClose", c, "OnBtnClose");
        });
        Prefab("Prefabs/GUI/PopUp/prf_FinishMinigamePopup", () =>
        {
            var popup = Obj("prf_FinishMinigamePopup", typeof(FinishMinigamePopupView), typeof(FinishMinigamePopupController));
            var c = popup.GetComponent<FinishMinigamePopupController>();
            var buy = Button(popup, "BtnBuyForCookies", c, "OnPurchase");
            buy.gameObject.AddComponent<GUIButtonViewHolder>();
            Child(buy.gameObject, "Label", typeof(tk2dTextMesh));
            Set(popup.GetComponent<FinishMinigamePopupView>(), ("btnPlay", Button(popup, "BtnPlay", c, "OnPlay")), ("btnBuyCookie", buy),
                ("btnBuyInapp", Button(popup, "BtnBuyInapp", c, "OnPurchase")),
                ("Doll3D", Child(popup, "Doll3D", typeof(CharacterPrefabLoader)).GetComponent<CharacterPrefabLoader>()),
                ("Pet3D", Child(popup, "Pet3D", typeof(CharacterPrefabLoader)).GetComponent<CharacterPrefabLoader>()));
            Button(popup, "BtnClose", c, "OnBtnClose");
        });
    }

    /// <summary>A score target of the scene's award sequences (ScoreProgressAwardsManager.GameAwardsPacks) and its award.</summary>
    static ScoreAwardItem Target(int score, AwardEnum award, int value)
    {
        return new ScoreAwardItem { ScoreTarget = score, awards = new[] { new AwardItem { Bonus = award, value = value } } };
    }

    /// <summary>A popup of the scene, under the popup manager: hidden until MiniGamePopupManager shows it.</summary>
    static GameObject MiniGamePopup(string name, Type popup)
    {
        return Child(miniGamePopups, name, popup);
    }

    /// <summary>A menu button whose handlers MinigamesCommonMenu adds itself.</summary>
    static tk2dUIItem MenuButton(GameObject menu, string name)
    {
        var go = Child(menu, name, typeof(MeshRenderer), typeof(BoxCollider), typeof(tk2dUIItem));
        go.layer = LayerMask.NameToLayer("GUI");
        return go.GetComponent<tk2dUIItem>();
    }

    /// <summary>A task progress cloud on the object, each with its own sprites.</summary>
    static MinigameProgressCloudController Cloud(GameObject parent)
    {
        return Child(parent, "ProgressCloud", typeof(MinigameProgressCloudController)).GetComponent<MinigameProgressCloudController>();
    }

    /// <summary>The bonus that a BonusSpawnerGUI flies (its icon and count), a prefab asset.</summary>
    static BonusContainerGUI BonusContainer()
    {
        return Asset("MiniGames/BonusContainer", () => Obj("BonusContainer", typeof(BonusContainerGUI))).GetComponent<BonusContainerGUI>();
    }

    /// <summary>A prefab asset that a serialized field refers to (missing from Resources in the game): built once,
    /// as Prefab builds one.</summary>
    static GameObject Asset(string path, Action build)
    {
        Prefab(path, build);
        return Resources.Load<GameObject>(path);
    }
}
