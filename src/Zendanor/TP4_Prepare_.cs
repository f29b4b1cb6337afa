/*
 * Sets up the fourth part the same way as the third: the tutorial waits for entry to the main
 * game, and the doll-seller check is turned back on by clearing isDisableCheckDollSeller.
 */
using CytaVan.Core;
using UnityEngine;

namespace Zendanor
{
	public class TP4_Prepare_ : TutorialStep {

		public TP4_Prepare_()
			: base() {
		}

		public override void Execute ()
		{
			Debug.Log("-------------------------------------------TP4_Prepare.");
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);

			tutorialController.isDisableCheckDollSeller = false;
		}
	}
}
