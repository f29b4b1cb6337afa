/*
 * Opens the tutorial by bringing mini-game 1 into view. Execute clears the state, locks GUI and
 * input, and places the doll near mini-game 1 at once. After 1 s the camera pans there over 2 s; 1
 * s after that the GUI lock is lifted, the mini-game starts blinking and the state becomes
 * isWaitOpenPopupMG. Input stays locked throughout.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor;
using Zendanor.Debugging;
using Zendanor.Core;

namespace Zendanor {
	public class TP1_1_FocusMG1_Bybble_WaitTapOnMG1 : TutorialStep {
		
		public TP1_1_FocusMG1_Bybble_WaitTapOnMG1()
			: base() {
		
		}

		public override void Execute ()
		{
			Debug.Log("-------------------------------------------TP1_1_FocusMG1_Bybble_WaitEnterToMG1.");
			tutorialController.SetTutorialState(Constants.TutorialState.NONE);
			LockGUI(true);
			LockInput(true);

			tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate() {
				MoveCameraToMG1();
			}));
			MoveDollToMG1();
		}

		private void MoveDollToMG1()
		{
			MainGameFacade.Instance.DollController.SetDollEnable(false);
			// The doll is disabled while it moves and re-enabled afterwards. It is placed at
			// mini-game 1's position offset by -20 on x and -45 on z, so (100, 0, 200) gives (80,
			// 0, 155).
			Vector3 pos1 = new Vector3(MainGameFacade.Instance.MapController.MiniGame1.transform.position.x + -20.0f,
				MainGameFacade.Instance.MapController.MiniGame1.transform.position.y,
				MainGameFacade.Instance.MapController.MiniGame1.transform.position.z - 45.0f);
			MainGameFacade.Instance.DollController.SetDollPosition(pos1);
			MainGameFacade.Instance.DollController.SetDollEnable(true);
		}

		private void MoveCameraToMG1()
		{
			MoveCameraTo(MainGameFacade.Instance.MapController.MiniGame1.transform.position, 2.0f,  delegate() {
				tutorialController.StartCoroutine(GameUtils.Waiting(1.0f, delegate() {
					ShowBubble();
					WaitEnterToMG1();
				}));
			});
		}

		private void ShowBubble()
		{
			LockGUI(false);
		}
		
		private void WaitEnterToMG1()
		{
			MainGameFacade.Instance.MapController.MiniGame1.SetBlink();

			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitOpenPopupMG);
		}
		
		private void SimulateTapToMG1()
		{
			LockGUI(true);
			LockInput(true);
			MainGameFacade.Instance.MapController.MiniGame1.Invoke("OnTapEvent", 0);
		}
	}
}
