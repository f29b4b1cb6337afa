/*
 * Step that waits 1 s with the GUI and touches locked. It then restricts the GUI to the tasks
 * button, shows its arrow, registers isWaitShowTasksList and unlocks the GUI; touches stay locked.
 * It ends in the same state as TP2_2, only delayed.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Zendanor.Core;

using CytaVan.Core;

using UnityEngine;

namespace Zendanor
{
    public class TP_TMP_4_2_TapToTasks_End : TutorialStep
    {
        public TP_TMP_4_2_TapToTasks_End() :   base()
        {  }//end TP_TMP_4_2_TapToTasks_End()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP3_2_TapOk_WaitTapToTasks.");

            //block all
            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

            LockGUI(true);
            LockInput(true);

            // While the delay runs no state is awaited, so CheckTutorialState returns false for
            // any event during that second.
            tutorialController.StartCoroutine(GameUtils.Waiting(1f, () => { WaitTapTask(); }));


        }//end Execute()

        private void WaitTapTask()
        {
            SetGUIForTap(MainGameFacade.Instance.MainGUIView.GetTaskButton());

            MainGameFacade.Instance.GuiMainController.ActivateArrowTask(true);

            //put in list 
            tutorialController.SetTutorialState(Constants.TutorialState.isWaitShowTasksList);

            //active gui
            LockGUI(false);
        }//end WaitTapTask()

    }//end Class TP_TMP_4_2_TapToTasks_End
}//end namepace
