/*
 * Prepares the doll factory for the first sale. It re-enables sewing and the doll-seller check,
 * keeps the sale timer off, pulses the timer and hides the instant-sewing buy button. Then it sets
 * the state that waits for the player to start a sale, and GUI and input stay locked throughout.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.DollShop;
using Zendanor.Core;
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP2_2_EnterToDollFactory_WaitStartSale : TutorialStep
	{
		
		public TP2_2_EnterToDollFactory_WaitStartSale()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP2_2_EnterToDollFactory_WaitStartSale.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			this.LockGUI(true);
			this.LockInput(true);
			
			tutorialController.isDisableCheckDollSeller = false; 
			tutorialController.isDisableSewingDoll = false;
			tutorialController.isCastomSewingTime = true;

			tutorialController.isDisableeTimerSell = true;
			tutorialController.isCastomSewingTime = false;
			
			DollFactoryView.Instance.GUIController._view.PulseTimer(true);
			
			HideInstantSewingBtn();
			
			WaitStartSaleDoll();
		}
		
		
		/// <summary>
		/// Looks up the factory GUI controller in the scene. If none is found, the button is left
		/// as it is and only an error is logged.
		/// </summary>
		private void HideInstantSewingBtn()
		{
			GUIFactoryController GUIFactoryController = GameObject.FindObjectOfType<GUIFactoryController>();
			if(GUIFactoryController!=null)
			{
				GUIFactoryController.ShowInstantaneousBuyBtn(false);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TTP2_3_StartSale_WaitBuyDoll : not found GUIFactoryController.");
			}
		}
		
		private void WaitStartSaleDoll()
		{	
			// This is the last action of the step, taken after the factory GUI is prepared.
			tutorialController.SetTutorialState(TutorialState.isWaitStartSaleOnFactory);
		}
	}
}
