/*
 * Runs after the tutorial task is chosen. It clears the shadow and GUI exceptions and locks
 * everything. One second later it unlocks input, enables free building and waits for the player to
 * build.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP3_4_TapToTargerTask_WaitBuild : TutorialStep
	{
		
		public TP3_4_TapToTargerTask_WaitBuild()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP3_4_TapToTargerTask_WaitBuild.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
			
			LockGUI(true);
			LockInput(true);
			
			tutorialController.DropGUIExept();
			
			tutorialController.StartCoroutine(GameUtils.Waiting(1f, new GameUtils.SimpleCallBack(delegate()
			{
				LockShopExeptItem();
				WaitBuild();
			})));
			
		}
		
		private void LockShopExeptItem()
		{
			// Only input is unlocked; the GUI lock from Execute stays in place.
			LockInput(false);
		}
		
		private void WaitBuild()
		{
			// The flag is set before the state, so it is already on when building is awaited.
			tutorialController.isFreeBuild = true;
			tutorialController.SetTutorialState(TutorialState.isWaitBuild);
		}
	}
}
