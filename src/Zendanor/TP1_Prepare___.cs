/*
 * Puts the tutorial controller into its starting configuration. Tutorial mode is on and the state
 * waits for entry into the main game. Sewing, the sale timer, the doll-seller check and experience
 * gain are switched off, and saving is switched on.
 */
using Zendanor.Constants;

namespace Zendanor
{
	public class TP1_Prepare___ : TutorialStep
	{
		
		public TP1_Prepare___()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP1_Prepare : BEGIN.");
			
			tutorialController.isTutorial = true; 
			tutorialController.SetTutorialState(TutorialState.isWaitEnterToMainGame);
			
			tutorialController.isDisableSewingDoll = true;
			tutorialController.isDisableeTimerSell = true;
			tutorialController.isDisableCheckDollSeller = true;
			tutorialController.isEnableSaveData = true;
			tutorialController.isDisableSaveTaskProgress = false;
			
			tutorialController.isDisableAddExp = true;
		}
	}
}
