/*
 * Runs after the doll purchase. Moves the arrow from the doll buy button to the pet buy button,
 * makes the pet button the tap target and waits in isWaitBuyPet, with input locked and the seller
 * check off.
 */
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP2_TS_4_BuyDoll_WaitBuyPet : TutorialStep
	{
		public TP2_TS_4_BuyDoll_WaitBuyPet()
		{
		}

		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP2_TS_4_BuyDoll_WaitBuyPet.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

			tutorialController.isDisableCheckDollSeller = true;

			WaitBuyPrt();
		}

		private void WaitBuyPrt()
		{
			GUIFactoryController factoryController = Object.FindObjectOfType<GUIFactoryController>();
			
			if(factoryController != null)
			{
				factoryController.DeactivateBuyDollArrow();
				factoryController.ActivateBuyPetArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_4_BuyDoll_WaitBuyPet : not found GUIFactoryController.");
			}

			// A missing controller only logs; the tap target and state below are still set.
			LockInput(true);
			
			SetGUIForTap(UnityEngine.Object.FindObjectOfType<GUIFactoryView>().PetBuyBtn.GetComponent<tk2dUIItem>());

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitBuyPet);
		}
	}
}
