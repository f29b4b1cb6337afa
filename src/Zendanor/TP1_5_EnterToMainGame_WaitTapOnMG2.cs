/*
 * Repeats the TP1_1 pattern for mini-game 2 once the player is back in the main game. Execute
 * locks GUI and input and moves the doll next to mini-game 2 at once. After 1 s the camera pans
 * there over 3 s; 1 s later mini-game 2 blinks and becomes the tap target, input is unlocked, and
 * the state becomes isWaitOpenPopupMG. The GUI lock stays on.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan;
using Zendanor;
using Zendanor.Core;

namespace Zendanor {
	public class TP1_5_EnterToMainGame_WaitTapOnMG2 : TutorialStep {
		
		public TP1_5_EnterToMainGame_WaitTapOnMG2()
			: base() {
		}
		
		public override void Execute ()
		{	
			Debug.Log("-------------------------------------------TP1_5_EnterToMainGame_WaitTapOnMG2.");

			tutorialController.SetTutorialState(Constants.TutorialState.NONE);
			LockGUI(true);
			LockInput(true);

			tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate() {
				MoveCameraToMG2();
			}));				
			MoveDollToMG2();
		}
		
		private void MoveDollToMG2()
		{
			MainGameFacade.Instance.DollController.SetDollEnable(false);
			// The offset is +20 on x and -42 on z from mini-game 2, so (50, 0, 100) gives (70, 0,
			// 58); the doll is disabled during the move.
			Vector3 pos1 = new Vector3(MainGameFacade.Instance.MapController.MiniGame2.transform.position.x + 20.0f,
			                           MainGameFacade.Instance.MapController.MiniGame2.transform.position.y,
			                           MainGameFacade.Instance.MapController.MiniGame2.transform.position.z - 42.0f);
			MainGameFacade.Instance.DollController.SetDollPosition(pos1);
			MainGameFacade.Instance.DollController.SetDollEnable(true);
		}
		
		private void MoveCameraToMG2()
		{
			MoveCameraTo(MainGameFacade.Instance.MapController.MiniGame2.transform.position, 3.0f, delegate() {
				tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate() {
					WaitEnterToMG2();
				}));
			});
		}

		private void WaitEnterToMG2()
		{
			MainGameFacade.Instance.MapController.MiniGame2.SetBlink();
			SetObjectForTap(MainGameFacade.Instance.MapController.MiniGame2.gameObject);
			LockInput(false);
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitOpenPopupMG);
		}
	}
}
