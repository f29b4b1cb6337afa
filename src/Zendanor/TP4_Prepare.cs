/*
 * Sets up part 4 of the tutorial the same way TP3_Prepare does: it turns the tutorial flag on,
 * sets the state to isWaitEnterToMainGame and enables save data. It also sets
 * isCastomFinishMGPopup_PlayerCookies, and it does not call ExecuteNextStep.
 */
using UnityEngine;

using Zendanor.Constants;

namespace Zendanor
{
    public class TP4_Prepare : TutorialStep
    {

        //-------------------------------------------
        public TP4_Prepare()
        {
        }
        //-------------------------------------------
        public override void Execute()
        {
            Debug.Log("-------------------------------------------TP4_Prepare : BEGIN.");

            this.tutorialController.isTutorial = true;
            this.tutorialController.SetTutorialState(TutorialState.isWaitEnterToMainGame);

            this.tutorialController.isEnableSaveData = true;

            this.tutorialController.isCastomFinishMGPopup_PlayerCookies = true;
        }
        //-------------------------------------------
    }
}
