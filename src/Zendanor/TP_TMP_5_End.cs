/*
 * Step that clears all tutorial restrictions and arrows and moves on at once, without waiting for
 * any tap.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Zendanor.Core;

using UnityEngine;

namespace Zendanor
{
    public class TP_TMP_5_End : TutorialStep
    {
        public TP_TMP_5_End() :   base()
        {  }//end TP_TMP_5_End()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP3_2_TapOk_WaitTapToTasks.");

            //block all
            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

            // TutorialPart advances its index before calling Execute. So the ExecuteNextStep at
            // the end runs the following step, or the next part when this was the last one.
            MainGameFacade.Instance.GuiMainController.ActivateArrowTask(false);
            LockGUI(false);
            LockInput(false);

            //arrow hide
            tutorialController.DropGUIExept();
            
            //END
            tutorialController.ExecuteNextStep();
        }//end Execute()

    }//end Class TP_TMP_5_End
}//end namepace
