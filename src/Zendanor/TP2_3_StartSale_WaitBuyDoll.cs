/*
 * Prompts the first doll purchase. After a two-second delay it makes the doll buy button the tap
 * target, shows the buy-doll arrow and shadow, and unlocks the GUI. Only then does it set the
 * state that waits for the doll to be bought.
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
	public class TP2_3_StartSale_WaitBuyDoll : TutorialStep
	{
		
		public TP2_3_StartSale_WaitBuyDoll()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP2_3_StartSale_WaitBuyDoll.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			this.LockGUI(true);
			this.LockInput(true);
			
			tutorialController.StartCoroutine(GameUtils.Waiting(2f, new GameUtils.SimpleCallBack(WaitBuyDoll)));

		}
		
		private void WaitBuyDoll()
		{
			// Input stays locked here; only the GUI is unlocked further down.
			LockInput(true);

			SetGUIForTap(GameObject.FindObjectOfType<GUIFactoryView>().DollBuyBtn.GetComponent<tk2dUIItem>());
			
			GUIFactoryController GUIFactoryController = GameObject.FindObjectOfType<GUIFactoryController>();
			if(GUIFactoryController!=null)
			{
				GUIFactoryController.ActivateBuyDollArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_3_StartSale_WaitBuyDoll : not found GUIFactoryController.");
			}
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			LockGUI(false);
		
			// The waiting state comes last, once the target, arrow and shadow are in place.
			tutorialController.SetTutorialState(TutorialState.isWaitBuyDoll);
		}
	}
}
