/*
 * Clears the tutorial state, hides the factory icon and sets isWaitEnterToMainGame. It also turns
 * on isCastomFinishMGPopup_PlayerCookies, which stays true until TP2_2_MoveToMG2_WaitEnterToMG2
 * sets it back to false.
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
    public class TP1_2_EnterToMG1_WaitEnterToMainGame : TutorialStep
    {
        public TP1_2_EnterToMG1_WaitEnterToMainGame() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP1_4_EnterToMG1_WaitEnterToMainGame.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            HideIconFactoryAndCollection();
            WaitEntetToMainGame();

            tutorialController.isCastomFinishMGPopup_PlayerCookies = true;
        }

        private void HideIconFactoryAndCollection()
        {
            MonoSingleton<InsideDataController>.Instance.GUICommon.ShowFactory(false);
        }

        private void WaitEntetToMainGame()
        {
            tutorialController.SetTutorialState(TutorialState.isWaitEnterToMainGame);
        }
    }
}
