/*
 * In the factory screen, makes the doll buy button the tap target, shows its arrow, turns the
 * seller check off and waits in isWaitBuyDoll.
 */
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP2_TS_3_EnterToFactory_WaitBuyDoll : TutorialStep
	{
		public TP2_TS_3_EnterToFactory_WaitBuyDoll()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP2_TS_3_EnterToFactory_WaitBuyDoll.");
			
			// The GUI is unlocked and input is locked in WaitBuyDoll, so interaction goes through
			// the GUI with the buy button as its target.
			LockGUI(false);

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

			WaitBuyDoll();
		}

		private void WaitBuyDoll()
		{
			LockInput(true);

			// The factory view must already exist here; its DollBuyBtn supplies the tk2dUIItem
			// used as the tap target.
			SetGUIForTap(UnityEngine.Object.FindObjectOfType<GUIFactoryView>().DollBuyBtn.GetComponent<tk2dUIItem>());
			
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.ActivateBuyDollArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_3_EnterToFactory_WaitBuyDoll : not found GUIFactoryController.");
			}

			tutorialController.isDisableCheckDollSeller = true;

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitBuyDoll);
		}
	}
}
