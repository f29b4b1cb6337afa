/*
 * Runs after the level-up OK tap. It clears the shadow, locks GUI and input and drops earlier GUI
 * exceptions. One second later it makes the main GUI task button the tap target, shows its arrow
 * and shadow, and waits for the task list to open.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP3_2_TapOk_WaitTapToTasks : TutorialStep
	{
		
		public TP3_2_TapOk_WaitTapToTasks()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP3_2_TapOk_WaitTapToTasks.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
			
			LockGUI(true);
			LockInput(true);
			
			tutorialController.DropGUIExept();
			
			tutorialController.StartCoroutine(GameUtils.Waiting(1f, new GameUtils.SimpleCallBack(WaitTapTask)));
			
		}
		
		private void WaitTapTask()
		{
			SetGUIForTap(MainGameFacade.Instance.MainGUIView.GetTaskButton());
			
			// This task arrow is switched off again in TP3_3 once the list is shown.
			MainGameFacade.Instance.GuiMainController.ActivateArrowTask(true);
			LockGUI(false);
			
			tutorialController.SetTutorialState(TutorialState.isWaitShowTasksList);
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			LockGUI(false);
		}
	}
}
