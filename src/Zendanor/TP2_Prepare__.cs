/*
 * Sets up the tutorial controller. It turns on isTutorial, isEnableSaveData and
 * isCastomFinishMGPopup_PlayerCookies, and puts the state straight to isWaitEnterToMainGame
 * without the NONE reset the other steps do first. ExecuteNextStep is not called here.
 */
using CytaVan.Core;
using Holoville.HOTween;
using HOTween = Holoville.HOTween.HOTween;
using Zendanor;
using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Debugging;


namespace Zendanor
{
    public class TP2_Prepare__ : TutorialStep
    {
        public TP2_Prepare__() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP2_Prepare : BEGIN.");
            tutorialController.isTutorial = true;
            tutorialController.SetTutorialState(TutorialState.isWaitEnterToMainGame);
            tutorialController.isEnableSaveData = true;
            tutorialController.isCastomFinishMGPopup_PlayerCookies = true;
        }
    }
}
