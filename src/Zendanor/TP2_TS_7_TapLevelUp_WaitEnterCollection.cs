/*
 * Locks GUI and input and pans the camera to the Collection map object over one second. It then
 * makes that object the tap target, makes it blink, sets isWaitEnterToCollection and unlocks
 * input.
 */
using UnityEngine;
using Zendanor.Debugging;
using Holoville.HOTween.Core;

namespace Zendanor
{
	public class TP2_TS_7_TapLevelUp_WaitEnterCollection : TutorialStep
	{
		public TP2_TS_7_TapLevelUp_WaitEnterCollection()
		{
		}

		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP2_TS_7_TapLevelUp_WaitEnterCollection.");

			// The state is isWaitTapToLevelUpPopup rather than NONE here and stays so until the
			// camera move ends and WaitEnterToCollection replaces it.
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitTapToLevelUpPopup);

			LockGUI(true);
			LockInput(true);

			MoveCameraToCollection ();
		}
		
		private void MoveCameraToCollection()
		{
			MoveCameraTo(Zendanor.Core.MainGameFacade.Instance.MapController.Collection.transform.position,
			             1.0f, 
			             WaitEnterToCollection);
		}

		private void WaitEnterToCollection()
		{			
			SetObjectForTap(Zendanor.Core.MainGameFacade.Instance.MapController.Collection.gameObject);

			Zendanor.Core.MainGameFacade.Instance.MapController.Collection.SetBlink();

			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToCollection);

			// Only input is unlocked; the GUI stays locked, so the Collection object is the tap
			// the step waits for.
			LockInput(false);
		}
	}
}
