/*
 * Raises a level-up popup and steers the player to close it. GetLevel3 asks PlayerLevelManager, by
 * method name, to run ShowTutorialPopupLevel4. A tenth of a second later, WaitTapToLevelUpPopup
 * looks up the popup, restricts the GUI to its exit button, shows the OK arrow and sets
 * isWaitTapToLevelUpPopup.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor {
    public class TP3_TS_3_ClosePopup_WaitTapLevelUp : TutorialStep {

        public TP3_TS_3_ClosePopup_WaitTapLevelUp()
            : base() {
        }

        public override void Execute ()
        {
            Debug.Log("-------------------------------------------TP3_TS_3_ClosePopup_WaitTapLevelUp.");
            tutorialController.SetTutorialState(Constants.TutorialState.NONE);
            GetLevel3();
            // The popup is looked up 0.1 s later rather than at once; if it is not in the scene by
            // then, both lookups only log an error and the state is still set.
            Invoke("WaitTapToLevelUpPopup", 0.1f);
		}
    
        private void GetLevel3()
        {
            // Called through Invoke by name string with zero delay, so renaming that manager
            // method also needs this string changed.
            MonoSingleton<PlayerLevelManager>.Instance.Invoke("ShowTutorialPopupLevel4", 0);
        }

        private void WaitTapToLevelUpPopup()
        {
			PopupLevelupView view = UnityEngine.Object.FindObjectOfType<PopupLevelupView>();
			if (view != null) {
				InsideDataController.Instance.InputLogic.LockGUIExceptTarget(view.btnExit);
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP3_TS_3_ClosePopup_WaitTapLevelUp : not found GUILevelUpPopupView.");
			}

			PopupLevelUpController levelUpController = GameObject.FindObjectOfType<PopupLevelUpController>();
			if (levelUpController != null) {
				levelUpController.ActivateOkArrow();
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP3_TS_3_ClosePopup_WaitTapLevelUp : not found PopupLevelUpController.");
			}

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitTapToLevelUpPopup);
        }
    }
}
