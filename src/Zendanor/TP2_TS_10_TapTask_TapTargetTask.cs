/*
 * Locks GUI and input and turns off the main GUI task arrow. 0.1 s later it points the player at
 * the first task in the top popup and waits in isWaitEnterToMG2.
 */
using UnityEngine;
using Zendanor.Debugging;
using Zendanor.Core;

namespace Zendanor
{
	public class TP2_TS_10_TapTask_TapTargetTask : TutorialStep
	{
		public TP2_TS_10_TapTask_TapTargetTask()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP2_TS_9_EnterToMainGame_WaitTapTask.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

			LockGUI(true);
			LockInput(true);

			MainGameFacade.Instance.GuiMainController.ActivateArrowTask(false);

			this.Invoke("WaitTapTargetTask", 0.1f);
		}
		
		private void WaitTapTargetTask()
		{
			// Drops any earlier GUI target before the first task's item becomes the new one.
			MainGameFacade.Instance.InputLogic.DropGUITarget();

			PopUpController topPopup = PopUpManager.Instance.TopPopUpController;

			// If the top popup is not a TaskPopupController, nothing is targeted, but the GUI is
			// still unlocked and the state still moves on.
			if(topPopup != null && topPopup is TaskPopupController)
			{
				GUITaskItem task = ((TaskPopupController)topPopup).GetTaskByIndex(0);

				SetGUIForTap(task.TaskUIItem);
				task.ActivateArrow(true);
			}

			LockGUI(false);

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMG2);
		}
	}
}
