/*
 * Runs once the task list is open. It hides the task arrow, and one second later puts the shop
 * controller in tutorial mode and clears the current GUI target. If the top popup is the task
 * popup, it targets that popup's first task item and shows the item's arrow, then waits for the
 * tap on it.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP3_3_TapToTasks_WaitTapToTutorialTask : TutorialStep
	{
		
		public TP3_3_TapToTasks_WaitTapToTutorialTask()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP3_3_TapToTasks_WaitTapToTutorialTask.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
			
			LockGUI(true);
			LockInput(true);
			
			tutorialController.DropGUIExept();
			
			MainGameFacade.Instance.GuiMainController.ActivateArrowTask(false);
			
			tutorialController.StartCoroutine(GameUtils.Waiting(1f, new GameUtils.SimpleCallBack(WaitTapTargetTask)));
			
		}
		
		private void WaitTapTargetTask()
		{	
			MainGameFacade.Instance.ShopController.SetTutorialState(true);
			
			// Clears the target left from the task button step before a new one is chosen.
			MainGameFacade.Instance.InputLogic.DropGUITarget();
			
			PopUpController TopPopUpController =
				MonoSingleton<PopUpManager>.Instance.TopPopUpController;
			
			// When another popup is on top or none is open, no target or arrow is set, but the
			// shadow and waiting state still are.
			if(TopPopUpController != null &&  TopPopUpController is TaskPopupController)
			{
				GUITaskItem guiItem = ((TaskPopupController)TopPopUpController).GetTaskByIndex(0);
				SetGUIForTap(guiItem.TaskUIItem);
				guiItem.ActivateArrow(true);
			}
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			tutorialController.SetTutorialState(TutorialState.isWaitTapToConcretTask);
			LockGUI(false);
		}
	}
}
