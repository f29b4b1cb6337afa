/*
 * On the tap on the third mini-game, it locks GUI and input and waits for the mini-game tutorial
 * to end. The NONE state set first is replaced within the same call.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP4_5_TapOnMG3_WaitEndMGTutor3 : TutorialStep
	{
		
		public TP4_5_TapOnMG3_WaitEndMGTutor3()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP4_5_TapOnMG3_WaitEndMGTutor3.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			LockGUI(true);
			LockInput(true);
			
			tutorialController.SetTutorialState(TutorialState.isWaitEndMGTutorial);
		}
	}
}
