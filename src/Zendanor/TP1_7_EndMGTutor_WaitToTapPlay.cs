/*
 * Guides the player to press Play for mini-game 2, as TP1_3 does for mini-game 1, but it restricts
 * the GUI with LockGUIExceptTarget instead of SetGUIForTap. It finds the open-mini-game popup view
 * and controller, leaves only the Play button available, and shows the arrow and the shadow. It
 * then sets isWaitEnterToMG2 and lifts the GUI lock; missing objects are only logged.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Debugging;
using Zendanor.Core;

namespace Zendanor
{
	public class TP1_7_EndMGTutor_WaitToTapPlay : TutorialStep
	{
		public TP1_7_EndMGTutor_WaitToTapPlay()
			: base() {
		}
		
		public override void Execute ()
		{	
			Debug.Log("-------------------------------------------TP1_7_EndMGTutor_WaitToTapPlay.");
			
			tutorialController.SetTutorialState(Constants.TutorialState.NONE);
			WaitTapToPlayMG();
		}
		
		private void WaitTapToPlayMG()
		{
			OpenMinigamePopupView openMinigameView = UnityEngine.Object.FindObjectOfType<OpenMinigamePopupView>();
			if (openMinigameView != null) {
				InsideDataController.Instance.InputLogic.LockGUIExceptTarget(openMinigameView.btnPlay);
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP1_7_EndMGTutor_WaitToTapPlay : not found GUILevelUpPopupView.");
			}
			
			OpenMinigamePopupController openMiniController = GameObject.FindObjectOfType<OpenMinigamePopupController>();
			if (openMiniController != null) {
				openMiniController.ActivateArrow();
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP1_7_EndMGTutor_WaitToTapPlay : not found PopupLevelUpController.");
			}
			
			InsideDataController.Instance.InputLogic.SetShadow();

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMG2);	
			
			LockGUI(false);
		}
	}
}
