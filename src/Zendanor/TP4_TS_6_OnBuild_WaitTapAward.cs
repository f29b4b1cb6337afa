/*
 * Runs after the player builds: it ends free building by clearing isFreeBuild, clears the state,
 * and locks input and GUI. It then guides the player to close the task award popup: the exit
 * button becomes the tap target with its OK arrow, the state becomes isWaitClosePopupAward and the
 * GUI lock is lifted. Input stays locked, and a missing view or controller is only logged.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor
{
    public class TP4_TS_6_OnBuild_WaitTapAward : TutorialStep {

        public TP4_TS_6_OnBuild_WaitTapAward()
            : base() {
        }

        public override void Execute ()
        {
            Debug.Log("-------------------------------------------TP4_TS_6_OnBuild_WaitTapAward.");
            tutorialController.isFreeBuild = false;
            tutorialController.SetTutorialState(Constants.TutorialState.NONE);
			LockInput(true);
			LockGUI(true);
			WaitClosePopupAward();
        }

		private void WaitClosePopupAward()
		{
			PopupTaskAwardView view = UnityEngine.Object.FindObjectOfType<PopupTaskAwardView>();
			if (view != null) {
				SetGUIForTap(view.btnExit);
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP3_TS_2_CompliteTask_WaitClosePopup : not found PopupTaskAwardView");
			}
			
			PopupTaskAwardController taskAwardController = GameObject.FindObjectOfType<PopupTaskAwardController>();
			if (taskAwardController != null) {
				taskAwardController.ActivateArrowOk(true);
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP3_TS_2_CompliteTask_WaitClosePopup : not found PopupTaskAwardController");
			}
			
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitClosePopupAward);
			
			LockGUI(false);
		}
    }
}
