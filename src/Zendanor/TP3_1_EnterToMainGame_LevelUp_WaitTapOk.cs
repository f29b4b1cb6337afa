/*
 * Runs back on the main map with GUI and input locked. Two timers start together: at 1 s
 * PlayerLevelManager shows the level 2 popup. At 3 s the popup's exit button becomes the only
 * unlocked GUI element, the OK arrow and shadow appear, and the step waits for the tap.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP3_1_EnterToMainGame_LevelUp_WaitTapOk : TutorialStep
	{
		
		public TP3_1_EnterToMainGame_LevelUp_WaitTapOk()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP3_1_EnterToMainGame_LevelUp_WaitTapOk.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			LockGUI(true);
			LockInput(true);
		
			tutorialController.StartCoroutine(GameUtils.Waiting(1f, new GameUtils.SimpleCallBack(GetLevel2)));
			// Both delays count from the same moment, leaving the popup two seconds to open before
			// it is searched for.
			tutorialController.StartCoroutine(GameUtils.Waiting(3f, new GameUtils.SimpleCallBack(WaitTapToLevelUpPopup)));
		}
		
		private void GetLevel2()
		{
			MonoSingleton<PlayerLevelManager>.Instance.TutorialShowTutorialPopupLevel2();
		}
		
		private void WaitTapToLevelUpPopup()
		{
			PopupLevelupView popupLevelupView = GameObject.FindObjectOfType<PopupLevelupView>();
			if(popupLevelupView!=null)
			{
				MonoSingleton<InsideDataController>.Instance.InputLogic.LockGUIExceptTarget(popupLevelupView.btnExit);
			}
			else
			{
				// A failed lookup of the view or the controller only logs an error; the shadow and
				// the waiting state are set regardless.
				MonoLog.LogError(MonoLog.Channel.All, "TP3_1_EnterToMainGame_LevelUp_WaitTapOk.");
			}
			
			PopupLevelUpController popupLevelUpController = GameObject.FindObjectOfType<PopupLevelUpController>();
			if(popupLevelUpController!=null)
			{
				popupLevelUpController.ActivateOkArrow();
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.All, "TP3_1_EnterToMainGame_LevelUp_WaitTapOk.");
			}
			
			MonoSingleton<InsideDataController>.Instance.InputLogic.SetShadow();
			
			tutorialController.SetTutorialState(TutorialState.isWaitTapToLevelUpPopup);
			LockGUI(false);
		}
	}
}
