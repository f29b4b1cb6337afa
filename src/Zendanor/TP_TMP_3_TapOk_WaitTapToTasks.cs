/*
 * Step that releases the player. It clears the awaited states, unlocks the GUI and touches, and
 * drops the GUI target. It then registers isWaitEnterToMainGame, so the next step starts only when
 * that event is checked.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Zendanor.Core;

using UnityEngine;

namespace Zendanor
{
    public class TP_TMP_3_TapOk_WaitTapToTasks : TutorialStep
    {
        public TP_TMP_3_TapOk_WaitTapToTasks() :   base()
        {  }//end TP_TMP_3_TapOk_WaitTapToTasks()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP3_2_TapOk_WaitTapToTasks.");

            //block all
            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

            //UnLock all
            LockGUI(false);
            LockInput(false);

            //arrow hide
            tutorialController.DropGUIExept();

            //END
            tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);
  
        }//end Execute()

    }//end Class TP_TMP_3_TapOk_WaitTapToTasks
}//end namepace
