/*
 * Clears the tutorial state, hides the factory icon and sets isWaitEnterToMainGame. Unlike
 * TP1_2_EnterToMG1_WaitEnterToMainGame, it does not touch isCastomFinishMGPopup_PlayerCookies, so
 * the false set by TP2_2_MoveToMG2_WaitEnterToMG2 still holds.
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
    public class TP2_3_EnterToMG2_WaitEnterToMainGame : TutorialStep
    {
        public TP2_3_EnterToMG2_WaitEnterToMainGame() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP2_3_EnterToMG2_WaitEnterToMainGame.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            HideIconFactoryAndCollection();
            WaitEntetToMainGame();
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
