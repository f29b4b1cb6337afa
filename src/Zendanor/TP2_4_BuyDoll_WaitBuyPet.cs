/*
 * Runs after the first doll is bought. It clears the shadow and locks GUI and input. Two seconds
 * later it swaps the buy-doll arrow for the buy-pet arrow, makes the pet buy button the tap
 * target, restores the shadow and waits for the pet purchase.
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
	public class TP2_4_BuyDoll_WaitBuyPet : TutorialStep
	{
		
		public TP2_4_BuyDoll_WaitBuyPet()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP2_4_BuyDoll_WaitBuyPet.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			// Removes the shadow set by the previous step before the two-second pause.
			MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();

			this.LockGUI(true);
			this.LockInput(true);
			
			tutorialController.StartCoroutine(GameUtils.Waiting(2f, new GameUtils.SimpleCallBack(WaitBuyPet)));
		}
		
		private void WaitBuyPet()
		{
			GUIFactoryController GUIFactoryController = GameObject.FindObjectOfType<GUIFactoryController>();
			if(GUIFactoryController!=null)
			{
				GUIFactoryController.DeactivateBuyDollArrow();
				GUIFactoryController.ActivateBuyPetArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_4_BuyDoll_WaitBuyPet : not found GUIFactoryController.");
			}
			
			
			SetGUIForTap(GameObject.FindObjectOfType<GUIFactoryView>().PetBuyBtn.GetComponent<tk2dUIItem>());
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			LockGUI(false);
			// The pet purchase is awaited only after the arrow, target and shadow are ready.
			tutorialController.SetTutorialState(TutorialState.isWaitBuyPet);
		}
	}
}
