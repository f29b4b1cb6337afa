/*
 * Shows the level-3 popup and waits for a tap on its exit button. Unlike the level-2 step, it does
 * not lock or unlock GUI or input itself, so it keeps whatever locks the previous step left. 0.1 s
 * after the request, WaitTapToLevelUpPopup restricts the GUI to btnExit, shows the OK arrow and
 * sets isWaitTapToLevelUpPopup.
 */
using UnityEngine;
using Zendanor.Debugging;
using Zendanor.Core;

namespace Zendanor
{
	public class TP2_TS_6_EnterToMainGame_WaitTapLevelUp : TutorialStep
	{
		public TP2_TS_6_EnterToMainGame_WaitTapLevelUp()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP2_TS_6_EnterToMainGame_WaitTapLevelUp.");

            InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);

			GetLevel3();
			
			this.Invoke ("WaitTapToLevelUpPopup", 0.1f);
		}
		
		private void GetLevel3()
		{			
			// The popup is requested by method name with zero delay, so it appears on a later
			// update, before the 0.1 s lookup.
			PlayerLevelManager.Instance.Invoke ("ShowTutorialPopupLevel3", 0.0f);
		}
		
		private void WaitTapToLevelUpPopup()
		{
			PopupLevelupView popUpView = Object.FindObjectOfType<PopupLevelupView>();
			
			// If the popup view is not found, only an error is logged; the arrow lookup and state
			// change below still run.
			if(popUpView != null)
			{
				InsideDataController.Instance.InputLogic.LockGUIExceptTarget(popUpView.btnExit);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_6_EnterToMainGame_WaitTapLevelUp : not found GUILevelUpPopupView.");
			}
			
			PopupLevelUpController popUpController = Object.FindObjectOfType<PopupLevelUpController>();
			
			if(popUpController != null)
			{
				popUpController.ActivateOkArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_6_EnterToMainGame_WaitTapLevelUp : not found PopupLevelUpController.");
			}
			
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitTapToLevelUpPopup);
		}
	}
}
