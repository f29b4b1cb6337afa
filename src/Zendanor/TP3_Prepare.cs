/*
 * Sets up part 3 of the tutorial without any UI: it marks the tutorial as running, puts the
 * controller in the isWaitEnterToMainGame state and enables save data, and it returns without
 * calling ExecuteNextStep.
 */
using UnityEngine;

using Zendanor.Constants;

namespace Zendanor
{
    public class TP3_Prepare : TutorialStep
    {

        //-------------------------------------------
        public TP3_Prepare()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP3_Prepare : BEGIN.");

            this.tutorialController.isTutorial = true;
            this.tutorialController.SetTutorialState(TutorialState.isWaitEnterToMainGame);
            
            this.tutorialController.isEnableSaveData = true;
        }
        //-------------------------------------------
    }
}
