/*
 * Lets the player place a shop item for free. Execute clears the state and the GUI target and
 * locks input and GUI. LockShopExeptItem then unlocks input again, isFreeBuild is set, and the
 * step waits in isWaitBuild; the GUI stays locked.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Core;

namespace Zendanor
{
	public class TP4_TS_5_OpenShop_WaitDragToMap : TutorialStep {
		public TP4_TS_5_OpenShop_WaitDragToMap()
			: base() {
		}

		public override void Execute ()
		{
            Debug.Log("-------------------------------------------TP4_TS_5_OpenShop_WaitDragToMap.");
			tutorialController.SetTutorialState(Constants.TutorialState.NONE);
            MainGameFacade.Instance.InputLogic.DropGUITarget();
			LockInput(true);
			LockGUI(true);

			LockShopExeptItem();

			WaitBuild();
		}

		private void LockShopExeptItem() {
			LockInput(false);
		}

		private void WaitBuild() {
			tutorialController.isFreeBuild = true;

			tutorialController.SetTutorialState(Constants.TutorialState.isWaitBuild);
		}
	}
}
