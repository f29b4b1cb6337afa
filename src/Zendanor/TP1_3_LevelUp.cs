/*
 * Shows the level-2 popup and lets the player tap only its exit button. Execute locks GUI and
 * input and asks PlayerLevelManager, by method name, to show the popup. 0.1 s later,
 * WaitTapToLevelUpPopup finds the popup view and controller, restricts the GUI to btnExit, shows
 * the OK arrow and sets the wait state before unlocking the GUI.
 */
using UnityEngine;

using Zendanor.Debugging;

namespace Zendanor
{
	public class TP1_3_LevelUp : TutorialStep
	{
		public TP1_3_LevelUp()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP_3_LevelUp_OpenMG1 : BEGIN.");

            InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);

			LockGUI (true);
			LockInput (true);

			GetLevel2 ();
						
			// Runs after the popup request so FindObjectOfType can find the popup objects. If they
			// are still missing, it only logs and the state is set anyway.
			this.Invoke ("WaitTapToLevelUpPopup", 0.1f);
		}
		
		private void GetLevel2()
		{			
			PlayerLevelManager.Instance.Invoke ("TutorialShowTutorialPopupLevel2", 0.0f);
		}
		
		private void WaitTapToLevelUpPopup()
		{
			PopupLevelupView popUpView = Object.FindObjectOfType<PopupLevelupView>();
			
			if(popUpView != null)
			{
				InsideDataController.Instance.InputLogic.LockGUIExceptTarget(popUpView.btnExit);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP1_TS_4_OpenMG2 : not found GUILevelUpPopupView.");
			}

			PopupLevelUpController popUpController = Object.FindObjectOfType<PopupLevelUpController>();

			if(popUpController != null)
			{
				popUpController.ActivateOkArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP1_TS_4_OpenMG2 : not found PopupLevelUpController.");
			}

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitTapToLevelUpPopup);

			// Only the GUI lock is lifted; input stays locked from Execute.
			LockGUI (false);
		}
	}
}
