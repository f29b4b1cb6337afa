/*
 * Pans the camera to mini-game 3 and waits for the player to tap it. Execute sets
 * isWaitTapToLevelUpPopup, locks GUI and input, and pans over 1 second. The pan's callback makes
 * mini-game 3 the tap target, starts its blink, sets isWaitEnterToMG3 and unlocks input; the GUI
 * stays locked.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Collection;
using Zendanor;
using Zendanor.Debugging;
using Zendanor.Core;

namespace Zendanor {
	public class TP3_TS_4_TapLevelUp_WaitEnterToMG3 : TutorialStep {

		public TP3_TS_4_TapLevelUp_WaitEnterToMG3()
			: base() {
		}

		public override void Execute ()
		{	
			Debug.Log("-------------------------------------------TP3_TS_4_TapLevelUp_WaitEnterToMG3.");

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitTapToLevelUpPopup);

			LockGUI(true);
			LockInput(true);

			MoveCameraToMG3();
		}

		private void MoveCameraToMG3()
		{
			MoveCameraTo(MainGameFacade.Instance.MapController.MiniGame3.transform.position, 1.0f, WaitEnterToMG3);
		}

		private void WaitEnterToMG3()
		{
			SetObjectForTap(MainGameFacade.Instance.MapController.MiniGame3.gameObject);
			MainGameFacade.Instance.MapController.MiniGame3.SetBlink();

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMG3);

			LockInput(false);
		}
	}
}
