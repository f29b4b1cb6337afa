/*
 * Clears the tutorial state and runs the controller's next step at once, so this step waits for no
 * input and changes no locks.
 */
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP1_TS_5_EnterMG2_ENDTP : TutorialStep
	{
		public TP1_TS_5_EnterMG2_ENDTP()
		{
		}

		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP1_TS_5_EnterMG2_ENDTP.");

            InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);

			InsideDataController.Instance.TutorialController.ExecuteNextStep();
		}
	}
}
