/*
 * Runs after the build completes. It locks GUI and input, and two seconds later makes the task
 * award popup's exit button the tap target. It then shows the popup's OK arrow and shadow, unlocks
 * the GUI and waits for the popup to close.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Core;
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP3_5_OnBuild_WaitTapAward : TutorialStep
	{
		
		public TP3_5_OnBuild_WaitTapAward()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP3_5_OnBuild_WaitTapAward.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			LockGUI(true);
			LockInput(true);
			
			tutorialController.DropGUIExept();
			
			// If the award popup is not in the scene when the two seconds end, both lookups below
			// fail and only log errors.
			tutorialController.StartCoroutine(GameUtils.Waiting(2f, new GameUtils.SimpleCallBack(WaitClosePopupAward)));
		}
		
		private void WaitClosePopupAward()
		{
			PopupTaskAwardView popupTaskAwardView = GameObject.FindObjectOfType<PopupTaskAwardView>();
			if(popupTaskAwardView!=null)
			{
				SetGUIForTap(popupTaskAwardView.btnExit);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP3_TS_2_CompliteTask_WaitClosePopup : not found PopupTaskAwardView");
			}
			
			PopupTaskAwardController popupTaskAwardController = GameObject.FindObjectOfType<PopupTaskAwardController>();
			if(popupTaskAwardController!=null)
			{
				popupTaskAwardController.ActivateArrowOk(true);
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP3_TS_2_CompliteTask_WaitClosePopup : not found PopupTaskAwardController");
			}
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			// Input remains locked; only the GUI is unlocked, so the exit button is the way
			// forward.
			tutorialController.SetTutorialState(TutorialState.isWaitClosePopupAward);
			LockGUI(false);
		}
	}
}
