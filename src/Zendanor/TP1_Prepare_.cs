/*
 * Puts the controller into tutorial mode with no camera or GUI work. It marks the tutorial active,
 * sets the wait-for-main-game state, and turns off doll sewing and the sell timer.
 */
using UnityEngine;

namespace Zendanor
{
	public class TP1_Prepare_ : TutorialStep
	{
		public TP1_Prepare_()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP1_Prepare : BEGIN.");

			InsideDataController.Instance.TutorialController.isTutorial = true;

            InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);

			InsideDataController.Instance.TutorialController.isDisableSewingDoll = true;
			InsideDataController.Instance.TutorialController.isDisableeTimerSell = true;
		}
	}
}
