// The popups of the tasks, awards and levels (PopUpFactory loads them from Prefabs/GUI/PopUp/), the task row that
// the task lists instantiate and the series' chest prize that the map's main GUI holds: the game's components on
// named objects, as the prefabs and the scene hold them.
using UnityEngine;
using Zendanor;
using Zendanor.Award;
using Zendanor.UICommon;

public static partial class SceneTable
{
    static void TaskPrefabs()
    {
        Prefab(PopUps + "prf_PopupTaskAward", () =>
        {
            var popup = Obj("prf_PopupTaskAward", typeof(PopupTaskAwardController));
            Child(popup, "View", typeof(PopupTaskAwardView));
            Child(popup, "TaskItem", typeof(GUITaskItem));
            Set(popup.GetComponent<PopupTaskAwardController>(), ("button", OkButton(popup, "BtnOk").transform));
        });

        Prefab(PopUps + "prf_PopupDailyTaskAward", () =>
        {
            var popup = Obj("prf_PopupDailyTaskAward", typeof(PopupDailyTaskAwardController));
            Child(popup, "View", typeof(PopupDailyTaskAwardView));
            DailyPlate(popup);
            var ok = Button(popup, "BtnOk", popup.GetComponent<PopupDailyTaskAwardController>(), "OnClose");
            Set(popup.GetComponent<PopupDailyTaskAwardController>(), ("button", ok.transform));
        });

        Prefab(PopUps + "prf_PopupLevelUp", () =>
        {
            var popup = Obj("prf_PopupLevelUp", typeof(PopupLevelUpController));
            Child(popup, "View", typeof(PopupLevelupView));
            Set(popup.GetComponent<PopupLevelUpController>(), ("button", OkButton(popup, "BtnOk").transform));
            Obj("prf_PopupLevelUpItem", typeof(PopupLevelUpItemController));   // the unlocked item's icon, a prefab of its own
        });

        Prefab(PopUps + "prf_TaskPopup", () =>
        {
            var popup = Obj("prf_TaskPopup", typeof(TaskPopupController), typeof(TaskPopupContentManager));
            var controller = popup.GetComponent<TaskPopupController>();
            var scroll = Child(popup, "ScrollArea", typeof(tk2dUIScrollableArea), typeof(BoxCollider));
            Set(controller, ("ScrollArea", scroll.GetComponent<tk2dUIScrollableArea>()), ("content", Child(scroll, "Content")),
                ("GiftButton", Button(popup, "BtnGifts", controller, "OnGiftsClick")));
            Button(popup, "BtnAchievments", controller, "OnAchievmentsClick");
            Button(popup, "BtnClose", controller, "OnClose");
            var build = Child(popup, "BuildRegion");
            var dress = Child(popup, "DressRegion");
            var games = Child(popup, "MinigamesRegion");
            dress.transform.localPosition = Vector3.down * 120f;
            games.transform.localPosition = Vector3.down * 240f;
            DailyPlate(build);
            Child(dress, "DressTask", typeof(GUITaskItem));
            Set(popup.GetComponent<TaskPopupContentManager>(), ("BuildRegion", build), ("DressRegion", dress), ("MinigamesRegion", games));
        });

        Prefab(PopUps + "prf_DailyTaskPopup", () =>
        {
            var popup = Obj("prf_DailyTaskPopup", typeof(DailyTaskPopupController));
            Button(popup, "BtnClose", popup.GetComponent<DailyTaskPopupController>(), "OnClose");
        });

        // A task row: a tap on it reaches the list popup's TapEvent through the input logic (its tk2dUIItem is
        // the tutorial's target).
        Prefab("Prefabs/GUI/prf_TaskItemBack", () =>
        {
            var row = Obj("prf_TaskItemBack", typeof(GUITaskItem), typeof(BoxCollider), typeof(tk2dUIItem));
            row.layer = LayerMask.NameToLayer("GUI");
        });

        Prefab(PopUps + "prf_BonusPopup", () =>
        {
            var popup = Obj("prf_BonusPopup", typeof(BonusPopupController));
            var controller = popup.GetComponent<BonusPopupController>();
            var chest = Child(popup, "Chest");
            Child(chest, "ChestModel");
            var opened = Child(popup, "OpenedAward");
            var animated = Child(opened, "OpenedAwardAnimated");
            Child(animated, "AwardIcon", typeof(AwardIconHolder));
            Set(controller, ("chest", chest.transform), ("OpenedAward", opened), ("OpenedAwardAnimated", animated));
            Button(popup, "TapArea", controller, "OnAnyTap");
            OkButton(popup, "BtnGain");
            Button(popup, "BtnExit", controller, "OnExitClick");
        });
    }

    /// <summary>The series' chest prize in the main GUI: the key flies out of the clouds' chest, three chests
    /// (clones of the inactive Chest, each tapped by its tk2dUIItem) land, and the award waits for a tap on its area.</summary>
    static ChestPrizePopup ChestPrize(GameObject gui)
    {
        var popup = Child(gui, "ChestPrizePopup", typeof(ChestPrizePopup));
        var c = popup.GetComponent<ChestPrizePopup>();
        var chest = Child(popup, "Chest", typeof(BoxCollider), typeof(tk2dUIItem), typeof(ChestPrizePopupItem));
        chest.layer = LayerMask.NameToLayer("GUI");
        Child(Child(chest, "Animator", typeof(AnimationChestController)), "Model", typeof(Animator));
        chest.SetActive(false);
        var award = Child(popup, "Award");
        Child(award, "AwardIcon", typeof(AwardIconHolder));
        var tapArea = Button(award, "AreaTapToGetAward", c, "OnGetAwardClick").gameObject;
        var shading = Child(popup, "Shading", typeof(tk2dSprite));
        foreach (var hidden in new[] { award, tapArea, shading }) hidden.SetActive(false);   // until a chest is won
        Set(c, ("shading", shading), ("_chestPrf", chest), ("_awardGO", award), ("_areaTapToGetAward", tapArea),
            ("chestFlightTrace", Points(popup, "ChestTrace", new Vector3(0f, 280f, 0f), new Vector3(-100f, 150f, 0f), new Vector3(0f, 0f, 0f))),
            ("awardFlightTrace", Points(popup, "AwardTrace", new Vector3(0f, -90f, 0f), new Vector3(0f, 40f, 0f), new Vector3(0f, 100f, 0f))),
            ("awardFlightOutPosition", Points(popup, "AwardOut", new Vector3(-300f, 330f, 0f), new Vector3(-150f, 330f, 0f), new Vector3(0f, 330f, 0f))));
        return c;
    }

    static Transform[] Points(GameObject parent, string name, params Vector3[] at)
    {
        var points = new Transform[at.Length];
        for (int i = 0; i < at.Length; i++)
        {
            points[i] = Child(parent, name + (i + 1)).transform;
            points[i].localPosition = at[i];
        }
        return points;
    }

    /// <summary>A button of the game's GUIButtonViewHolder, with its label: a click calls its OnClickMy.</summary>
    static GameObject OkButton(GameObject parent, string name)
    {
        var button = Button(parent, name, parent.transform, "OnClickMy").gameObject;
        button.GetComponent<tk2dUIItem>().sendMessageTarget = button;
        button.AddComponent<GUIButtonViewHolder>();
        Child(button, "Label", typeof(tk2dTextMesh));
        return button;
    }

    /// <summary>The daily plate and its three slots; a click on a slot calls the plate's OnTaskClick1, 2 or 3.</summary>
    static void DailyPlate(GameObject parent)
    {
        var plate = Child(parent, "DailyPlate", typeof(GUIDailyTaskPlate));
        var items = new GUIDailyTaskItem[3];
        for (int i = 0; i < 3; i++)
        {
            var slot = Button(plate, "DailyItem" + (i + 1), plate.GetComponent<GUIDailyTaskPlate>(), "OnTaskClick" + (i + 1));
            items[i] = slot.gameObject.AddComponent<GUIDailyTaskItem>();
        }
        Set(plate.GetComponent<GUIDailyTaskPlate>(), ("items", items));
    }
}
