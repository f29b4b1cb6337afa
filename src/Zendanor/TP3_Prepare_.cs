/*
 * Sets up the third tutorial part: the tutorial waits for entry to the main game, and the
 * doll-seller check is turned back on by clearing isDisableCheckDollSeller.
 */
using CytaVan.Core;
using UnityEngine;

namespace Zendanor
{
	public class TP3_Prepare_ : TutorialStep {

		public TP3_Prepare_()
			: base() {
		}

		public override void Execute ()
		{
			Debug.Log("-------------------------------------------TP3_TS_1_EnterToMG2_WaitDoneTask.");
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);

			tutorialController.isDisableCheckDollSeller = false;
		}
	}
}
