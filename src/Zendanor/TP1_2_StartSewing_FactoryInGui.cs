/*
 * Starts sewing the first doll inside the factory screen, then steers the player to its exit
 * button. StartSewingFirstDoll re-enables sewing and the seller check, then schedules a fixed
 * timeline with Invoke. At 0.5 s the seller state is checked and the doll, pet, timer and
 * instant-buy button are hidden. At 1 s the doll and pet reappear, at 3 s the icon flies, at 5 s
 * the timer returns and at 7 s the exit is opened. Each scheduled method looks up the factory GUI
 * again; if it is missing, the method only logs. Input stays locked for the whole step.
 */
using UnityEngine;

using Zendanor.Debugging;

namespace Zendanor
{
	public class TP1_2_StartSewing_FactoryInGui : TutorialStep
	{
		public TP1_2_StartSewing_FactoryInGui()
		{
		}

		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP_2_StartSewing_FactoryInGui : BEGIN.");

			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);
		
			LockInput(true);
			LockGUI (true);

			StartSewingFirstDoll();
		}

		private void StartSewingFirstDoll()
		{
			Debug.Log("Start Sewing First Doll");

			// Sewing is allowed from here until HideDollAndPet disables it again at 0.5 s, the
			// same delay used for the CheckSellerState call.
			InsideDataController.Instance.TutorialController.isDisableSewingDoll = false;

			tutorialController.isDisableCheckDollSeller = false;
			// Custom sewing time lasts only until HideDollAndPet clears it at 0.5 s.
			tutorialController.isCastomSewingTime = true;
			
			// Invoke calls methods by name, so each string must match a method on its target
			// exactly or that call does not happen.
			DollSeller.Instance.Invoke("CheckSellerState", 0.5f);

			// The doll and pet are hidden at 0.5 s and shown again at 1.0 s, so they are off
			// screen for half a second.
			this.Invoke("HideDollAndPet", 0.5f);
			this.Invoke("HideInstantSewingBtn", 0.5f);			
			this.Invoke("HideTimer", 0.5f);

			this.Invoke("ShowDollAndPet", 1.0f);			
			// The timer, hidden at 0.5 s, comes back at 5 s. The exit is opened at 7 s, after
			// every other scheduled change.
			this.Invoke("StartIconDoll", 3.0f);

			this.Invoke("ShowTimer", 5.0f);

			this.Invoke("WaitEnterToMainGame", 7.0f);
		}

		private void HideInstantSewingBtn()
		{			
			// Each callback finds the factory controller afresh when it fires. A null result only
			// logs an error, and the rest of the timeline still runs.
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.ShowInstantaneousBuyBtn(false);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP1_2_StartSewing_FactoryInGui : not found GUIFactoryController.");
			}
		}
		
		private void HideDollAndPet()
		{
			tutorialController.isCastomSewingTime = false;

			InsideDataController.Instance.TutorialController.isDisableSewingDoll = true;
			
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.ShowPetAndDoll(false);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP1_2_StartSewing_FactoryInGui : not found GUIFactoryController.");
			}
		}

		private void ShowDollAndPet()
		{
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.ShowPetAndDoll(true);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP1_2_StartSewing_FactoryInGui : not found GUIFactoryController.");
			}
		}

		private void StartIconDoll()
		{
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.StartFlyIcon(null);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP1_2_StartSewing_FactoryInGui : not found GUIFactoryController.");
			}
		}

		private void HideTimer()
		{
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.ShowTimer(false);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP1_2_StartSewing_FactoryInGui : not found GUIFactoryController.");
			}
		}

		private void ShowTimer()
		{
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.ShowTimer(true);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP1_2_StartSewing_FactoryInGui : not found GUIFactoryController.");
			}
		}
		
		/// <summary>
		/// LockGUIExceptTarget on the exit button runs before LockGUI(false), so the target is
		/// already set when the GUI lock is lifted.
		/// </summary>
		private void WaitEnterToMainGame()
		{
			GUIFactoryView factoryView = Object.FindObjectOfType<GUIFactoryView>();
			
			if(factoryView != null)
			{
				InsideDataController.Instance.InputLogic.LockGUIExceptTarget(factoryView.BtnExit);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP1_2_StartSewing_FactoryInGui : not found GUIFactoryView.");
			}

			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);

			// Only the GUI lock is lifted; input stays locked from Execute.
			LockGUI (false);

			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();

			if(factoryController != null)
			{
				factoryController.ActivateExitArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_4_BuyDoll_WaitBuyPet : not found GUIFactoryController.");
			}
		}
	}
}
