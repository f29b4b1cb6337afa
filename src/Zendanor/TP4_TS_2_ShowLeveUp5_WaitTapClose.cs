/*
 * Guides the player to close the level-5 popup, in the same way as the third part's level-up step.
 * Execute clears the state, turns experience gain back off, and locks input and GUI. It then finds
 * the popup, restricts the GUI to its exit button, shows the OK arrow, sets
 * isWaitTapToLevelUpPopup and lifts the GUI lock, while input stays locked.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP4_TS_2_ShowLeveUp5_WaitTapClose : TutorialStep
	{
		public TP4_TS_2_ShowLeveUp5_WaitTapClose()
			: base() {
		}

		public override void Execute ()
		{
			Debug.Log("-------------------------------------------TP4_TS_2_ShowLeveUp5_WaitTapClose.");
			tutorialController.SetTutorialState(Constants.TutorialState.NONE);

			// Setting isDisableAddExp again means experience gain was enabled only between
			// TP4_TS_1 and this step.
			tutorialController.isDisableAddExp = true;
			LockInput(true);
			LockGUI(true);
			WaitTapToLevelUpPopup();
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
			
			LockGUI(false);
		}
	}
}
