/*
 * Performs the same setup as TP1_Prepare_. It marks the tutorial active, sets
 * isWaitEnterToMainGame, and disables doll sewing and the sell timer, touching no camera, locks or
 * GUI.
 */
using UnityEngine;

namespace Zendanor
{
	public class TP1_Prepare__ : TutorialStep
	{
		public TP1_Prepare__()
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
