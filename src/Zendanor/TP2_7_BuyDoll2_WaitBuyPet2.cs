/*
 * Counterpart of TP2_4 for the second doll. It clears the shadow and locks GUI and input. After
 * two seconds it moves the arrow from the doll button to the pet button, makes the pet button the
 * tap target and waits for the second pet purchase.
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
	public class TP2_7_BuyDoll2_WaitBuyPet2 : TutorialStep
	{
		
		public TP2_7_BuyDoll2_WaitBuyPet2()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP2_7_BuyDoll2_WaitBuyPet2.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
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
				// Both arrows go through one controller lookup, so the doll arrow from TP2_6 comes
				// down as the pet arrow goes up.
				GUIFactoryController.DeactivateBuyDollArrow();
				GUIFactoryController.ActivateBuyPetArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_7_BuyDoll2_WaitBuyPet2 : not found GUIFactoryController.");
			}
			
			SetGUIForTap(GameObject.FindObjectOfType<GUIFactoryView>().PetBuyBtn.GetComponent<tk2dUIItem>());
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			LockGUI(false);
			// Same isWaitBuyPet state as the first pet purchase, set after the GUI is unlocked.
			tutorialController.SetTutorialState(TutorialState.isWaitBuyPet);
		}
	}
}
