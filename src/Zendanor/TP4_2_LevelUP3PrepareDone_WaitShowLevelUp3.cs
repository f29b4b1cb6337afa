/*
 * Runs once the level-up preparation is done. It unlocks GUI and input and drops GUI exceptions.
 * Through a zero-delay callback it then turns experience gain off again and waits for the level-up
 * popup to be shown.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP4_2_LevelUP3PrepareDone_WaitShowLevelUp3 : TutorialStep
	{
		
		public TP4_2_LevelUP3PrepareDone_WaitShowLevelUp3()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP4_2_LevelUP3PrepareDone_WaitShowLevelUp3.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			LockGUI(false);
			LockInput(false);
			
			tutorialController.DropGUIExept();
			
			tutorialController.StartCoroutine(GameUtils.Waiting(0f, new GameUtils.SimpleCallBack(delegate()
			{
				// The flag goes off first, so experience gain is already disabled when the waiting
				// state is set.
				DisableAddExp();
				WaitShowLevelUpPopup();
			})));
		}
		
		private void DisableAddExp()
		{
			tutorialController.isDisableAddExp = true;
		}
		
		private void WaitShowLevelUpPopup()
		{
			tutorialController.SetTutorialState(TutorialState.isWaitShowLevelUp);
		}
		
	}
}
