/*
 * Locks input and GUI and pans the camera to the MiniGame1 map object over 3 seconds. When the
 * move ends, WaitEnterToMG1 makes the object blink, sets it as the tap target, unlocks input and
 * sets isWaitEnterToMG1.
 */
using UnityEngine;

namespace Zendanor
{
	public class TP1_TS_4_OpenMG2 : TutorialStep
	{
		public TP1_TS_4_OpenMG2()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP1_TS_4_OpenMG2 : BEGIN.");

			tutorialController.SetTutorialState(Constants.TutorialState.NONE);

			LockInput (true);
			LockGUI (true);

			MoveCameraToMG1 ();
		}

		private void MoveCameraToMG1()
		{
			MoveCameraTo(Zendanor.Core.MainGameFacade.Instance.MapController.MiniGame1.transform.position, 
			             3.0f, 
			             WaitEnterToMG1);
		}

		private void WaitEnterToMG1()
		{
			Zendanor.Core.MainGameFacade.Instance.MapController.MiniGame1.SetBlink();

			SetObjectForTap(Zendanor.Core.MainGameFacade.Instance.MapController.MiniGame1.gameObject);

			// Only input is unlocked; the GUI stays locked, so the MiniGame1 object is the tap the
			// step waits for.
			LockInput(false);

			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMG1);
		}
	}
}
