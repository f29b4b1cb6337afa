/*
 * Closes the first part once mini-game 2 is entered: clears the state, then sets
 * isWaitEnterToMainGame and isWaitEnterToDollShop in that order, with no locks or highlights
 * changed.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan;
using Zendanor;

namespace Zendanor {
	public class TP1_8_EnterToMG2 : TutorialStep {
		
		public TP1_8_EnterToMG2()
			: base() {
		}
		
		public override void Execute ()
		{	
			Debug.Log("-------------------------------------------TP1_8_EnterToMG2.");
			tutorialController.SetTutorialState(Constants.TutorialState.NONE);

			WaitEntetToMainGameOrDollFactory();

		}

		private void WaitEntetToMainGameOrDollFactory()
		{
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToDollShop);
		}
	}
}
