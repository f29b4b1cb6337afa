/*
 * Points the player at the first task in the open task list. Execute switches off the task-button
 * arrow left by the previous step and locks input and GUI. WaitTapTargetTask puts the shop
 * controller in tutorial mode, drops the current GUI target, highlights task 0 with an arrow, sets
 * isWaitOpenShop and lifts the GUI lock.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Core;

namespace Zendanor
{
	public class TP4_TS_4_TapToTasks_WaitTapTargetTask : TutorialStep
	{
		public TP4_TS_4_TapToTasks_WaitTapTargetTask()
			: base() {
		}

		public override void Execute ()
		{
			Debug.Log("-------------------------------------------TP4_TS_4_TapToTasks_WaitTapTargetTask.");
			tutorialController.SetTutorialState(Constants.TutorialState.NONE);
			MainGameFacade.Instance.GuiMainController.ActivateArrowTask(false);
			LockInput(true);
			LockGUI(true);
			WaitTapTargetTask();
		}

		private void WaitTapTargetTask()
		{
			MainGameFacade.Instance.ShopController.SetTutorialState(true);
            MainGameFacade.Instance.InputLogic.DropGUITarget();
			PopUpController popup = MonoSingleton<PopUpManager>.Instance.TopPopUpController;
			// A task is highlighted only when the top popup is a TaskPopupController; otherwise
			// the state still moves to isWaitOpenShop with nothing marked.
			if (popup != null && popup is TaskPopupController) {
				GUITaskItem taskView = ((TaskPopupController)popup).GetTaskByIndex(0);
                SetGUIForTap(taskView.TaskUIItem);
                taskView.ActivateArrow(true);
			}
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitOpenShop);
			LockGUI(false);
		}
	}
}
