/*
 * Sends the player from the closed level-up popup to the task list. After the state is cleared and
 * input and GUI are locked, the task button becomes the tap target with its arrow on. The state
 * then becomes isWaitShowTasksList and the GUI lock is lifted, while input stays locked.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor
{
    public class TP4_TS_3_TapCloseLevelUp_WaitTapTasks : TutorialStep {

        public TP4_TS_3_TapCloseLevelUp_WaitTapTasks()
            : base() {
        }

        public override void Execute ()
        {
			Debug.Log("-------------------------------------------TP4_TS_3_TapCloseLevelUp_WaitTapTasks.");
			tutorialController.SetTutorialState(Constants.TutorialState.NONE);
			LockInput(true);
			LockGUI(true);
			WaitTapTask();
        }

		private void WaitTapTask() {
			SetGUIForTap(MainGameFacade.Instance.MainGUIView.GetTaskButton());
			MainGameFacade.Instance.GuiMainController.ActivateArrowTask(true);

			LockGUI(false);
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitShowTasksList);
			LockGUI(false);
		}
    }
}
