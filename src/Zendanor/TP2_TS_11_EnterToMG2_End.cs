/*
 * Clears the tutorial state and hands over at once to the controller's next step; it waits for
 * nothing.
 */
using UnityEngine;
using Zendanor.Debugging;

namespace Zendanor
{
	public class TP2_TS_11_EnterToMG2_End : TutorialStep
	{
		public TP2_TS_11_EnterToMG2_End()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP2_TS_9_EnterToMainGame_WaitTapTask.");

            tutorialController.SetTutorialState(Constants.TutorialState.NONE);

			tutorialController.ExecuteNextStep();
		}
	}
}
