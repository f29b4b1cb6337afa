/*
 * Preparation step that marks the game as in tutorial and adds isWaitEnterToMainGame to the
 * awaited states. It also allows saving, task progress saving and experience gain.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Zendanor.Core;

using UnityEngine;

namespace Zendanor
{
    public class TP_TMP_0_Prepare : TutorialStep
    {
        public TP_TMP_0_Prepare()
            : base()
        {  }//end TP_TMP_0_Prepare()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP1_Prepare : BEGIN.");

            tutorialController.isTutorial = true;
            // Unlike the other steps it sends no NONE first, so states already registered stay
            // awaited as well.
            tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);
            tutorialController.isEnableSaveData = true;
            tutorialController.isDisableSaveTaskProgress = false;
            tutorialController.isDisableAddExp = false;
        }//end Execute()

    }//end Class TP_TMP_0_Prepare
}//end namepace
