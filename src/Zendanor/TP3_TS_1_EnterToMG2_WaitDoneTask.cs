/*
 * Clears the tutorial state, then marks it as waiting for the task award to be shown, with no
 * input or GUI locking; the following step expects the award popup to be in the scene.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Collection;
using Zendanor;

namespace Zendanor {
	public class TP3_TS_1_EnterToMG2_WaitDoneTask : TutorialStep {
		
		public TP3_TS_1_EnterToMG2_WaitDoneTask()
			: base() {
		}

		public override void Execute ()
		{
			Debug.Log("-------------------------------------------TP3_TS_1_EnterToMG2_WaitDoneTask.");
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitShowTaskAward);

		}

	}
}
