/*
 * Drives the player to level 5: the tutorial waits for a level-up to show, experience gain is
 * allowed again by clearing isDisableAddExp, and PlayerLevelManager runs SetExpForLevel5Tutorial
 * by name.
 */
using CytaVan.Core;
using UnityEngine;

namespace Zendanor
{
	public class TP4_TS_1_WaitShowLevelUp5 : TutorialStep
	{
		public TP4_TS_1_WaitShowLevelUp5()
			: base() {
		}

		public override void Execute ()
		{
			Debug.Log("-------------------------------------------TP4_TS_1_WaitShowLevelUp5.");
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitShowLevelUp);

			tutorialController.isDisableAddExp = false;
			MonoSingleton<PlayerLevelManager>.Instance.Invoke("SetExpForLevel5Tutorial", 0);
		}
	}
}
