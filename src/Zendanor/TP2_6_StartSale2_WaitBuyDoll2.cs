/*
 * Second round of the sale, after the instant-sewing tap. It hides the acceleration arrow and
 * clears the shadow. Two seconds later it repeats the doll purchase prompt of TP2_3: tap target on
 * the doll buy button, buy-doll arrow, shadow, and the isWaitBuyDoll state.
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
	public class TP2_6_StartSale2_WaitBuyDoll2 : TutorialStep
	{
		
		public TP2_6_StartSale2_WaitBuyDoll2()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP2_6_StartSale2_WaitBuyDoll2.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);

			this.LockGUI(true);
			this.LockInput(true);
			
			HideInstantSewingArrow();
			MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();

			tutorialController.StartCoroutine(GameUtils.Waiting(2f, new GameUtils.SimpleCallBack(WaitBuyDoll)));
		}
		
		/// <summary>
		/// Removes the acceleration arrow set by TP2_5. When the controller is missing, only an
		/// error is logged and the arrow stays.
		/// </summary>
		private void HideInstantSewingArrow()
		{
			GUIFactoryController GUIFactoryController = GameObject.FindObjectOfType<GUIFactoryController>();
			if(GUIFactoryController!=null)
			{
				GUIFactoryController.DeactivateAccelArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_5_BuyPet_WaitTapInstantSewing : not found GUIFactoryController.");
			}
			
		}
		
		private void WaitBuyDoll()
		{
			// Input stays locked; the GUI alone is unlocked below, so the highlighted doll buy
			// button is the thing the player acts on.
			LockInput(true);

			SetGUIForTap(GameObject.FindObjectOfType<GUIFactoryView>().DollBuyBtn.GetComponent<tk2dUIItem>());
			
			GUIFactoryController GUIFactoryController = GameObject.FindObjectOfType<GUIFactoryController>();
			if(GUIFactoryController!=null)
			{
				GUIFactoryController.ActivateBuyDollArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_6_StartSale2_WaitBuyDoll2 : not found GUIFactoryController.");
			}
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			LockGUI(false);
		
			// Same state value as in TP2_3, set last once the prompt is ready.
			tutorialController.SetTutorialState(TutorialState.isWaitBuyDoll);
		}
	}
}
