/*
 * Runs after tab 1 is tapped and goes straight to the head dress garment at (1, 1), with no
 * bubble. Execute hides the tab 1 hand pointer, scrolls, and shows the arrow on (1, 1) with all
 * garment taps locked; after one second WaitTapHeadDress leaves only that garment open, highlights
 * it, sets isWaitEquipHeadDress and clears the garment tap lock.
 */
namespace Zendanor
{
    using CytaVan.Core;
    using Zendanor.Constants;
    using Zendanor.Debugging;
    using Zendanor.Showroom;
    using System;
    using UnityEngine;

    public class TP1_6_TapHeadDressSlot_WaitEquipHeadDress : TutorialStep
    {
        public TP1_6_TapHeadDressSlot_WaitEquipHeadDress()
        {
        }

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_6_TapHeadDressSlot_WaitEquipHeadDress.");
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            MonoSingleton<StatisticsManager>.Instance.OnEvent("10_tap_to_category_tiara", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
            this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
            this.LockGUI(true);
            this.LockInput(true);
            // HideArrowHeadDressSlot and ShowArrowHeadDress both scroll and lock garment taps, so
            // the list is in place and locked during the one-second wait.
            this.HideArrowHeadDressSlot();
            this.LockGUI(true);
            this.ShowArrowHeadDress();
            // The callback locks the GUI again before WaitTapHeadDress; if the garment shop is
            // missing, it stays locked.
            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, () => 
            {
                this.LockGUI(true);
                this.WaitTapHeadDress();
            }));
        }

        /// <summary>
        /// Locks all garment taps when the shop is found, and otherwise logs an error.
        /// </summary>
        private void LockInputShowRoom()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                gUIGarmentShopScript.SetLockAllTapsTutorial(true);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_4_EnterToShowRoom_WaitEquipDress : not found GUIFactory.");
            }
        }

        private void HideArrowHeadDressSlot()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                CommonGUIUtils.ActivateArrow(gUIGarmentShopScript.GetTutorialHandForTab(1).transform, false, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
                gUIGarmentShopScript.ScrollToGarment(1);
                gUIGarmentShopScript.SetLockAllTapsTutorial(true);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_6_TapHeadDressSlot_WaitEquipHeadDress : not found GUIFactory.");
            }
        }

        private void ShowArrowHeadDress()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                CommonGUIUtils.ActivateArrow(gUIGarmentShopScript.GetGarmentByPosition(1, 1).Arrow.transform, true, CommonGUIUtils.TutorialArrowDirection.RIGHT, 20f, 0.4f);
                gUIGarmentShopScript.SetLockAllTapsTutorial(true);
                gUIGarmentShopScript.ScrollToGarment(1);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_6_TapHeadDressSlot_WaitEquipHeadDress : not found GUIFactory.");
            }
        }

        /// <summary>
        /// ShowArrowHeadDress runs a second time here and locks garment taps again, so the unlock
        /// must stay after it; it also repeats the scroll to garment 1 just before the unlock.
        /// </summary>
        private void WaitTapHeadDress()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                gUIGarmentShopScript.TapExeptGarmentByPosition(1, 1);
                this.tutorialController.SetTutorialState(TutorialState.isWaitEquipHeadDress);
                gUIGarmentShopScript.HighlightGarmentItem(1, 1, true, true);
                this.ShowArrowHeadDress();
                gUIGarmentShopScript.SetLockAllTapsTutorial(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_6_TapHeadDressSlot_WaitEquipHeadDress : not found GUIFactory.");
            }
        }
    }
}
