/*
 * Locks GUI and input once mini-game 1 is tapped and waits in isWaitEndMGTutorial; nothing here
 * releases the locks, and TP1_3 later lifts only the GUI lock.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan;
using Zendanor;
using Zendanor.Core;

namespace Zendanor {
	public class TP1_2_TapOnMG1_WaitEndMGTutor : TutorialStep {
		
		public TP1_2_TapOnMG1_WaitEndMGTutor()
			: base() {
		}
		
		public override void Execute ()
		{	
			Debug.Log("-------------------------------------------TP1_2_TapOnMG1_WaitEndMGTutor.");

			tutorialController.SetTutorialState(Constants.TutorialState.NONE);
			LockGUI(true);
			LockInput(true);

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitEndMGTutorial);
		}
		
	}
}
