/*
 * Ends the third part. It clears the shadow, unlocks GUI and input, drops GUI exceptions and
 * allows experience gain again. It then moves straight on without waiting for the player.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP3_6_TapAwardOk_End : TutorialStep
	{
		
		public TP3_6_TapAwardOk_End()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP3_6_TapAwardOk_End.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
			
			LockGUI(false);
			LockInput(false);
			
			tutorialController.DropGUIExept();
			
			tutorialController.isDisableAddExp = false;
			
			// No waiting state is set here, so control passes directly to the next step.
			tutorialController.ExecuteNextStep();
		}
	}
}
