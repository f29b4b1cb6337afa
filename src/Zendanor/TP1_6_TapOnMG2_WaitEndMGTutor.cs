/*
 * Same as TP1_2 but for mini-game 2: locks GUI and input once it is tapped and waits in
 * isWaitEndMGTutorial for the mini-game's own tutorial to end.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan;
using Zendanor;
using Zendanor.Core;

namespace Zendanor {
	public class TP1_6_TapOnMG2_WaitEndMGTutor : TutorialStep {
		
		public TP1_6_TapOnMG2_WaitEndMGTutor()
			: base() {
		}
		
		public override void Execute ()
		{	
			Debug.Log("-------------------------------------------TP1_6_TapOnMG2_WaitEndMGTutor.");

			tutorialController.SetTutorialState(Constants.TutorialState.NONE);
			LockGUI(true);
			LockInput(true);

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitEndMGTutorial);
		}
		
	}
}
