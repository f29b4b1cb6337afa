/*
 * Entry step of the factory tutorial. It locks GUI and input, then checks which scene is loaded.
 * In the main game it waits one second, makes the HUD doll button the tap target, shows its arrow
 * and shadow, and waits for the player to enter the doll shop.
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
	public class TP2_1_EnterToMainGame_or_DollFactory : TutorialStep
	{
		
		public TP2_1_EnterToMainGame_or_DollFactory()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP2_1_EnterToMainGame_or_DollFactory.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			this.LockGUI(true);
			this.LockInput(true);
			// In any scene other than MainGame the step waits for nothing and hands control
			// straight to the next step, with GUI and input still locked.
			if(UnityEngine.Application.loadedLevelName =="MainGame")
				tutorialController.StartCoroutine(GameUtils.Waiting(1f, new GameUtils.SimpleCallBack(WaitEnterToFactory)));
			else
				tutorialController.ExecuteNextStep();
		}
		
		private void WaitEnterToFactory()
		{
			// The HUD doll button's tk2dUIItem becomes the tutorial's tap target before the GUI is
			// unlocked below.
			SetGUIForTap(MonoSingleton<InsideDataController>.Instance.GUICommon._view.HUDDOll.gameObject.GetComponent<tk2dUIItem>());
			
			MonoSingleton<InsideDataController>.Instance.GUICommon.ActivateDollArrow();
			
			this.tutorialController.SetTutorialState(TutorialState.isWaitEnterToDollShop);
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			LockGUI(false);
		}
	}
}
