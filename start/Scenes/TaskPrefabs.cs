// The popups of the tasks, awards and levels (PopUpFactory loads them from Prefabs/GUI/PopUp/) and the task row
// that the task lists instantiate: the game's components on named objects, as the prefabs hold them.
using UnityEngine;
using Zendanor;
using Zendanor.Award;
using Zendanor.UICommon;

public static partial class SceneTable
{
    const string PopUps = "Prefabs/GUI/PopUp/";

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
            var popup = Obj("prf_TaskPopup", typeof(TaskPopupController), typeof(TaskPopupСontentManager));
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
            Set(popup.GetComponent<TaskPopupСontentManager>(), ("BuildRegion", build), ("DressRegion", dress), ("MinigamesRegion", games));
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

    /// <summary>A button of the game's GUIButtonViewHolder; a click on its label calls its OnClickMy.</summary>
    static GameObject OkButton(GameObject parent, string name)
    {
        var button = Child(parent, name, typeof(GUIButtonViewHolder));
        Button(button, "Label", button.GetComponent<GUIButtonViewHolder>(), "OnClickMy").gameObject.AddComponent<tk2dTextMesh>();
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
