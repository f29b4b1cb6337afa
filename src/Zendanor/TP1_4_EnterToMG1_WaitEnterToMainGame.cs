/*
 * Runs when mini-game 1 is entered: clears the state, hides the factory icon through
 * GUICommon.ShowFactory(false), and waits in isWaitEnterToMainGame for the return to the main
 * game. No locks are changed here.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan;
using Zendanor;
using Zendanor.Core;

namespace Zendanor {
	public class TP1_4_EnterToMG1_WaitEnterToMainGame : TutorialStep {
		
		public TP1_4_EnterToMG1_WaitEnterToMainGame()
			: base() {
		}
		
		public override void Execute ()
		{	
			Debug.Log("-------------------------------------------TP1_4_EnterToMG1_WaitEnterToMainGame.");
			tutorialController.SetTutorialState(Constants.TutorialState.NONE);

            HideIconFactoryAndCollection();

            WaitEntetToMainGame();
		}

        private void HideIconFactoryAndCollection()
        {
            InsideDataController.Instance.GUICommon.ShowFactory(false);
        }

        private void WaitEntetToMainGame()
        {
            tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);
        }
	}
}
