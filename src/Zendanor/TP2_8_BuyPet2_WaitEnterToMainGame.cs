/*
 * Closes the factory part after the second pet purchase. It clears the shadow and the pet arrow.
 * One second later it limits the GUI to the factory exit button, sets the state that waits for a
 * return to the main game, shows the exit arrow and shadow, and unlocks the GUI.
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
	public class TP2_8_BuyPet2_WaitEnterToMainGame : TutorialStep
	{
		
		public TP2_8_BuyPet2_WaitEnterToMainGame()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP2_8_BuyPet2_WaitEnterToMainGame.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.DropShadow();
			
			this.LockGUI(true);
			this.LockInput(true);
			
			// The pet arrow is removed immediately, before the one-second delay starts.
			HidePetArrow();
			
			tutorialController.StartCoroutine(GameUtils.Waiting(1f, new GameUtils.SimpleCallBack(WaitEnterToMainGame)));
		}
		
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
		
		private void WaitEnterToMainGame()
		{
			GUIFactoryView guiFactoryView = GameObject.FindObjectOfType<GUIFactoryView>();
			if(guiFactoryView!=null)
			{
				// Every GUI element except the exit button is locked, so leaving the factory is
				// the only GUI action offered. If the view is missing, nothing is locked and only
				// an error is logged.
				MonoSingleton<InsideDataController>.Instance.InputLogic.LockGUIExceptTarget(guiFactoryView.BtnExit);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_5_BuyPet_WaitEnterToMainGame : not found GUIFactoryView.");
			}
			// The state is set through the InsideDataController singleton rather than the step's
			// tutorialController field, and it is set before the exit arrow appears.
			MonoSingleton<InsideDataController>.Instance.TutorialController.SetTutorialState(TutorialState.isWaitEnterToMainGame);
			GUIFactoryController GUIFactoryController = GameObject.FindObjectOfType<GUIFactoryController>();
			if(GUIFactoryController!=null)
			{
				GUIFactoryController.ActivateExitArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_4_BuyDoll_WaitBuyPet : not found GUIFactoryController.");
			}
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			LockGUI(false);
		
		}
	}
}
