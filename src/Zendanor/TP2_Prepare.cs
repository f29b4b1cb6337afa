/*
 * Preparation step run before part 2 starts. It clears the awaited states and registers
 * isWaitEnterToMainGame as the event that starts the first step. It also turns on saving, the
 * motivation system and the permanent tutorial show room.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Zendanor.Core;

using UnityEngine;

namespace Zendanor
{
    public class TP2_Prepare : TutorialStep
    {
        public TP2_Prepare() :   base()
        {  }//end TP2_Prepare()

        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP2_Prepare : BEGIN.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

            tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);
            tutorialController.isEnableSaveData = true;
            tutorialController.isEnableMotivationSystem = true;
            tutorialController.isEnablePermanentTutorialShowRoom = true;

        }//end Execute()

    }//end Class TP2_Prepare
}//end namepace
