/*
 * Step that takes the player from the opened task list to its first task. It clears the awaited
 * states, locks the GUI and touches, and removes the tasks-button arrow and GUI target. If the
 * topmost popup is a task popup, it lets input through only at task 0 and shows an arrow there.
 * Then it registers isWaitTapToConcretTask.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Zendanor.Core;

using UnityEngine;

namespace Zendanor
{
    public class TP2_3_ShowTasksList_WaitTapTask1 : TutorialStep
    {
        public TP2_3_ShowTasksList_WaitTapTask1()
            : base()
        {
        }//end TP2_3_ShowTasksList_WaitTapTask1()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP2_3_ShowTasksList_WaitTapTask1 : BEGIN.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);
            //block all

            LockGUI(true);
            LockInput(true);

            HideArrowBtnTasks();

            WaitTapTargetTask();
        }//end Execute()

        private void HideArrowBtnTasks()
        {
            tutorialController.DropGUIExept();
            MainGameFacade.Instance.GuiMainController.ActivateArrowTask(false);
        }//end HideArrowBtnTasks() 

        private void WaitTapTargetTask()
        {
            LockInput(true);

            //Get task item by index
            PopUpController topPopup = PopUpManager.Instance.TopPopUpController;
            // When the top popup is missing or of another type, no task is highlighted, but the
            // state is still registered.
            if(topPopup != null)
                if (topPopup is TaskPopupController)
                {
                    GUITaskItem taskItem = ((TaskPopupController)topPopup).GetTaskByIndex(0);
                    ((TaskPopupController)topPopup).LockInputExceptTaskPosition(0);
                    taskItem.ActivateArrow(true);
                }//if(topPopup is TaskPopupController)

            tutorialController.SetTutorialState(Constants.TutorialState.isWaitTapToConcretTask);

            // Ends with touches unlocked and the GUI locked, the reverse of the state TP2_2 leaves
            // behind.
            LockInput(false);

            LockGUI(true);

        }//end WaitTapTargetTask()
    }//end Class TP2_3_ShowTasksList_WaitTapTask1
}//end namepace
