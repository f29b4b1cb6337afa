/*
 * Runs after tab 2 is tapped and, like TP1_6, skips the bubble. It hides the tab 2 hand and shows
 * the arrow on the shoes garment at (1, 2) with garment taps locked. After one second,
 * WaitTapShoes leaves only that garment open, highlights it, sets isWaitEquipShoes and clears the
 * tap lock.
 */
namespace Zendanor
{
    using CytaVan.Core;
    using Zendanor.Constants;
    using Zendanor.Debugging;
    using Zendanor.Showroom;
    using System;
    using UnityEngine;

    public class TP1_8_TapShoesSlot_WaitEquipShoes : TutorialStep
    {
        public TP1_8_TapShoesSlot_WaitEquipShoes()
        {
        }

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_8_TapShoesSlot_WaitEquipShoes.");
            this.tutorialController.SetTutorialState(TutorialState.NONE);
            // This event measures the seconds since the bubble tap in TP1_7 last reset the
            // timestamp.
            MonoSingleton<StatisticsManager>.Instance.OnEvent("13_tap_to_category_shoes", "TUTORIAL", ((int)(DateTime.UtcNow - this.tutorialController.DateLastTutorialActivity).TotalSeconds).ToString(), 0);
            this.tutorialController.DateLastTutorialActivity = DateTime.UtcNow;
            this.LockGUI(true);
            this.LockInput(true);
            // HideArrowShoesSlot does not touch the garment tap lock; ShowArrowShoes, called next,
            // locks it.
            this.HideArrowShoesSlot();
            this.LockGUI(true);
            this.ShowArrowShoes();
            // With no garment shop, the GUI stays locked after this callback and no wait state is
            // set.
            this.tutorialController.StartCoroutine(GameUtils.Waiting(1f, () => 
            {
                this.LockGUI(true);
                this.WaitTapShoes();
            }));
        }

        private void HideArrowShoesSlot()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                CommonGUIUtils.ActivateArrow(gUIGarmentShopScript.GetTutorialHandForTab(2).transform, false, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_8_TapShoesSlot_WaitEquipShoes : not found GUIFactory.");
            }
        }

        private void ShowArrowShoes()
        {
            GUIGarmentShopScript gObj = FindObjectOfType<GUIGarmentShopScript>();
            if (gObj != null)
            {
                CommonGUIUtils.ActivateArrow(gObj.GetGarmentByPosition(1, 2).Arrow.transform, true, CommonGUIUtils.TutorialArrowDirection.RIGHT, 20f, 0.4f);
                gObj.ScrollToGarment(1);
                gObj.SetLockAllTapsTutorial(true);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_8_TapShoesSlot_WaitEquipShoes : not found GUIFactory.");
            }
        }

        /// <summary>
        /// ShowArrowShoes locks all garment taps again, so SetLockAllTapsTutorial(false) has to
        /// stay the final call for garment (1, 2) to be tappable.
        /// </summary>
        private void WaitTapShoes()
        {
            GUIGarmentShopScript gUIGarmentShopScript = FindObjectOfType<GUIGarmentShopScript>();
            if (gUIGarmentShopScript != null)
            {
                gUIGarmentShopScript.TapExeptGarmentByPosition(1, 2);
                this.tutorialController.SetTutorialState(TutorialState.isWaitEquipShoes);
                gUIGarmentShopScript.HighlightGarmentItem(1, 2, true, true);
                this.ShowArrowShoes();
                gUIGarmentShopScript.SetLockAllTapsTutorial(false);
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "TP1_8_TapShoesSlot_WaitEquipShoes : not found GUIFactory.");
            }
        }
    }
}
