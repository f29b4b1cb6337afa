/*
 * Starts the second tutorial part. It turns tutorial mode on, allows sewing and the seller check
 * while keeping the sell timer off, then restarts the doll seller by stopping its coroutines and
 * scheduling CheckSellerState.
 */
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP2_TS_1_Begin : TutorialStep
	{
		public TP2_TS_1_Begin()
		{
		}

		public override void Execute()
		{
			MonoLog.Log(MonoLog.Channel.All, "-------------------------------------------TP2_TS_1_Begin.");

            InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);

			InsideDataController.Instance.TutorialController.isTutorial = true;
			tutorialController.isDisableCheckDollSeller = false;
			
			InsideDataController.Instance.TutorialController.isDisableSewingDoll = false;
			InsideDataController.Instance.TutorialController.isDisableeTimerSell = true;
			
			DollSeller.Instance.StopAllCoroutines();
			DollSeller.Instance.Invoke("CheckSellerState", 0.0f);
			this.Invoke("DisableCheckDollSeller", 0.5f);

			// At 0.75 s, after the seller calls scheduled for 0 s and 0.5 s, DelayPrepare switches
			// the state to isWaitSetResourcesForBuy.
			this.Invoke("DelayPrepare", 0.75f);			
		}

		private void DelayPrepare()
		{
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitSetResourcesForBuy);
		}

		private void DisableCheckDollSeller()
		{
			tutorialController.isDisableCheckDollSeller = true;
		}
	}
}
