/*
 * Runs after the pet purchase. It turns sewing, the sell timer and the seller check back on and
 * asks DollSeller to recheck its state. ShowNeexDollAndPet then locks the GUI, hides the doll and
 * pet in the factory, and brings them back one at a time. WaitEnterToMainGame then points the
 * player at the exit. From the ShowNeexDollAndPet call, the doll returns at 1 s, the pet at 2 s
 * and the exit opens at 3 s.
 */
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP2_TS_5_BuyPet_WaitEnterToMainGame : TutorialStep
	{
		public TP2_TS_5_BuyPet_WaitEnterToMainGame()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP2_TS_5_BuyPet_WaitEnterToMainGame.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

			InsideDataController.Instance.TutorialController.isDisableSewingDoll = false;
			InsideDataController.Instance.TutorialController.isDisableeTimerSell = false;

			tutorialController.isDisableCheckDollSeller = false;
			DollSeller.Instance.Invoke("CheckSellerState", 0.0f);

			// Zero delay still defers the call to a later update instead of running it inside
			// Execute.
			this.Invoke("ShowNeexDollAndPet", 0.0f);
		}

		private void ShowNeexDollAndPet()
		{
			LockGUI(true);

			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.DeactivateBuyPetArrow();

				factoryController.TutorialDisableDoll();
				factoryController.TutorialDisablePet();

				// The doll and pet return at different times, one second apart, after both were
				// hidden just above.
				this.Invoke("ShowNextDoll", 1.0f);
				this.Invoke("ShowNextPet", 2.0f);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_5_BuyPet_WaitEnterToMainGame : not found GUIFactoryController.");
			}

			// Scheduled whether or not the controller was found, so the exit phase always starts 3
			// s later.
			this.Invoke("WaitEnterToMainGame", 3.0f);
		}

		private void ShowNextDoll()
		{
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();

			if(factoryController != null)
			{
				factoryController.TutorialEnableDoll(null);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_5_BuyPet_WaitEnterToMainGame : not found GUIFactoryController.");
			}
		}

		private void ShowNextPet()
		{			
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();

			if(factoryController != null)
			{
				factoryController.TutorialEnablePet(null);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_5_BuyPet_WaitEnterToMainGame : not found GUIFactoryController.");
			}
		}

		private void WaitEnterToMainGame()
		{
			GUIFactoryView factoryView = Object.FindObjectOfType<GUIFactoryView>();

			if(factoryView != null)
			{
				// The exit button is made the only GUI target before LockGUI(false) at the end
				// lifts the lock set in ShowNeexDollAndPet.
				InsideDataController.Instance.InputLogic.LockGUIExceptTarget(factoryView.BtnExit);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_5_BuyPet_WaitEnterToMainGame : not found GUIFactoryView.");
			}

            InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);

			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.ActivateExitArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_4_BuyDoll_WaitBuyPet : not found GUIFactoryController.");
			}

			LockGUI(false);
		}
	}
}
