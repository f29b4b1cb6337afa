/*
 * Guides the player to close the task award popup. Execute clears the state and locks input and
 * GUI. WaitClosePopupAward then finds the popup's view and controller in the scene, makes the exit
 * button the tap target and turns on the OK arrow. If the view or controller is missing, the error
 * is only logged: the step still sets isWaitClosePopupAward and lifts the GUI lock, while input
 * stays locked.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Collection;
using Zendanor;
using Zendanor.Debugging;

namespace Zendanor {
	public class TP3_TS_2_CompliteTask_WaitClosePopup : TutorialStep {

		public TP3_TS_2_CompliteTask_WaitClosePopup()
			: base() {
		}

		public override void Execute ()
		{	
			Debug.Log("-------------------------------------------TP3_TS_2_CompliteTask_WaitClosePopup.");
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
