/*
 * Keeps GUI and input unlocked, drops GUI exceptions and after one second sets the state that
 * waits for the tap on the level-up popup. Unlike TP3_1, it sets no tap target, arrow or shadow.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP4_3_ShowLevelUp3_WaitTapToLevelUp3 : TutorialStep
	{
		
		public TP4_3_ShowLevelUp3_WaitTapToLevelUp3()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP4_3_ShowLevelUp3_WaitTapToLevelUp3.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			LockGUI(false);
			LockInput(false);
			
			tutorialController.DropGUIExept();
			
			tutorialController.StartCoroutine(GameUtils.Waiting(1f, new GameUtils.SimpleCallBack(WaitTapToLevelUpPopup)));
			
		}
		
		private void WaitTapToLevelUpPopup()
		{
			tutorialController.SetTutorialState(TutorialState.isWaitTapToLevelUpPopup);
		}
	}
}
