/*
 * Follows the pet purchase. It removes the shadow and the pet arrow, and pulses both the sewing
 * timer and the accelerate button. After two seconds it points the arrow and the tap target at the
 * acceleration button. The state it then sets is the same isWaitStartSaleOnFactory value that
 * TP2_2 sets.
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
	public class TP2_5_BuyPet_WaitTapInstantSewing : TutorialStep
	{
		
		public TP2_5_BuyPet_WaitTapInstantSewing()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP2_5_BuyPet_WaitTapInstantSewing.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
			
			this.LockGUI(true);
			this.LockInput(true);
			
			HidePetArrow();
			
			// The timer and accelerate-button pulses start at once, before the two-second delay,
			// while the arrow appears only afterwards.
			DollFactoryView.Instance.GUIController._view.PulseTimer(true);
			DollFactoryView.Instance.GUIController._view.PulseAccelerateButton(true);
			
			tutorialController.StartCoroutine(GameUtils.Waiting(2f, new GameUtils.SimpleCallBack(WaitInstantSewingDoll)));
		}
		
		/// <summary>
		/// Takes down the buy-pet arrow from the previous step. When no factory controller is in
		/// the scene, only an error is logged.
		/// </summary>
		private void HidePetArrow()
		{
			GUIFactoryController GUIFactoryController = GameObject.FindObjectOfType<GUIFactoryController>();
			if(GUIFactoryController!=null)
			{
				GUIFactoryController.DeactivateBuyPetArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_5_BuyPet_WaitTapInstantSewing : not found GUIFactoryController.");
			}
		}
		
		private void WaitInstantSewingDoll()
		{
			GUIFactoryController GUIFactoryController = GameObject.FindObjectOfType<GUIFactoryController>();
			if(GUIFactoryController!=null)
			{
				GUIFactoryController.ActivateAccelArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_5_BuyPet_WaitTapInstantSewing : not found GUIFactoryController.");
			}
			
			
			SetGUIForTap(GameObject.FindObjectOfType<GUIFactoryView>().BtnBuyAcceleration.GetComponent<tk2dUIItem>());
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			LockGUI(false);
			// The GUI is unlocked just before the state is set, while input stays locked from
			// Execute.
			tutorialController.SetTutorialState(TutorialState.isWaitStartSaleOnFactory);
		}
	}
}
