/*
 * Changes only the tutorial state. It resets the state to NONE and then sets
 * isWaitEnterToMainGame, with no GUI, input or camera work.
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
    public class TP4_7_EnterToMG3_WaitEnterToMainGame : TutorialStep
    {
        public TP4_7_EnterToMG3_WaitEnterToMainGame() : base()
        {
        }

        public override void Execute()
        {
            UnityEngine.Debug.Log("-------------------------------------------TP1_4_EnterToMG1_WaitEnterToMainGame.");
            tutorialController.SetTutorialState(TutorialState.NONE);

            // Execute runs straight through, so both state writes happen in the same call with no
            // delay between them, and the waiting state is the last value written.
            WaitEntetToMainGame();
        }

        private void WaitEntetToMainGame()
        {
            tutorialController.SetTutorialState(TutorialState.isWaitEnterToMainGame);
        }
    }
}
