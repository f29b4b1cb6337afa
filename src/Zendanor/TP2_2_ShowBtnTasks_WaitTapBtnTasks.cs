/*
 * Step that points the player at the tasks button. It clears the awaited states and locks map
 * input and the GUI. It then leaves only the tasks button tappable, with an arrow on it, and waits
 * for isWaitShowTasksList; a later CheckTutorialState call turns that into the next step.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Zendanor.Core;

using UnityEngine;

namespace Zendanor
{
    public class TP2_2_ShowBtnTasks_WaitTapBtnTasks : TutorialStep
    {
        public TP2_2_ShowBtnTasks_WaitTapBtnTasks()
            : base()
        {
        }//end TP2_2_ShowBtnTasks_WaitTapBtnTasks()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP2_2_ShowBtnTasks_WaitTapBtnTasks : BEGIN.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);
            //block all

            LockGUI(true);
            LockInput(true);
            
            WaitTapBtnTasks();
        }//end Execute()

        private void WaitTapBtnTasks()
        {
            // The target and arrow are set while the GUI is still locked, and map touches stay
            // locked when this step ends.
            SetGUIForTap(MainGameFacade.Instance.MainGUIView.GetTaskButton());

            MainGameFacade.Instance.GuiMainController.ActivateArrowTask(true);

            //put in list 
            tutorialController.SetTutorialState(Constants.TutorialState.isWaitShowTasksList);

            //active gui
            LockGUI(false);
        }//end WaitTapBtnTasks()


    }//end Class TP2_2_ShowBtnTasks_WaitTapBtnTasks
}//end namepace
