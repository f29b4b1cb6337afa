/*
 * Opens the fourth part with GUI and input unlocked and experience gain allowed. Through a
 * zero-delay callback it then sets the state that waits for the level-up preparation, and the GUI
 * unlock is repeated there.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP4_1_WaitLevelUp3Prepare : TutorialStep
	{
		
		public TP4_1_WaitLevelUp3Prepare()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP4_1_WaitLevelUp3Prepare.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			// Unlike most earlier steps, nothing is locked here and no tap target, arrow or shadow
			// is set, so the player is free to act while waiting.
			LockGUI(false);
			LockInput(false);
			
			tutorialController.DropGUIExept();
			
			tutorialController.isDisableAddExp = false;
			
			tutorialController.StartCoroutine(GameUtils.Waiting(0f, new GameUtils.SimpleCallBack(WaitLevelUpPrepare)));
			
		}
		
		private void WaitLevelUpPrepare()
		{
			tutorialController.SetTutorialState(TutorialState.isWaitLevelUpPrepare);
			
			ShowBubble();
		}
		
		private void ShowBubble()
		{
			LockGUI(false);
		}

		private void AddLevel3()
		{
			MonoSingleton<PlayerLevelManager>.Instance.TutorialAddExpForNextLevel();
		}
	}
}
