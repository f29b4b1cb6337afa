/*
 * Locks input, allows sewing and keeps the sell timer off. If the DollShop scene is already the
 * loaded level, it goes straight to the next step. Otherwise, after 0.5 s, it points the player at
 * the HUD doll button.
 */
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP2_TS_2_KeepNeededResources : TutorialStep
	{
		public TP2_TS_2_KeepNeededResources()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP2_TS_2_KeepNeededResources.");

			LockInput (true);

			InsideDataController.Instance.TutorialController.isDisableSewingDoll = false;
			InsideDataController.Instance.TutorialController.isDisableeTimerSell = true;

            InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);

			// loadedLevelName is the name of the currently loaded scene, so this branch depends on
			// that exact scene name.
			if(Application.loadedLevelName == "DollShop")
			{
				InsideDataController.Instance.TutorialController.ExecuteNextStep();
			}
			else
			{
				this.Invoke("WaitEnterToFactory", 0.5f);
			}
		}

		private void WaitEnterToFactory()
		{
			// The HUD doll button's tk2dUIItem becomes the tap target. The wait state is set
			// before the GUI is unlocked.
			SetGUIForTap(InsideDataController.Instance.GUICommon._view.HUDDOll.GetComponent<tk2dUIItem>());

			InsideDataController.Instance.GUICommon.ActivateDollArrow();

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToDollShop);

			LockGUI(false);
		}
	}
}
