/*
 * Opens the tutorial. It hides the doll and moves it to a point beside the doll shop, hides the
 * settings button and the factory, and pans the camera to the shop with input and GUI locked. When
 * the one-second camera move ends, SpawnDoll shows the doll, makes the shop blink and frees input
 * with the shop as the only tap target.
 */
using UnityEngine;

namespace Zendanor
{
	public class TP1_1_DollsFactory : TutorialStep
	{
		public TP1_1_DollsFactory()
		{
		}
		
		public override void Execute()
		{
			Debug.Log("-------------------------------------------TP1_1_DollsFactory : BEGIN.");

			// The state stays NONE during the camera move. It becomes isWaitEnterToDollShop only
			// in WaitEnterToFactory, once the shop can be tapped.
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);
			
			LockInput (true);
			LockGUI (true);

			EnableAndSetDoll ();
			HideIconFactoryAndCollection();
			MoveCameraToFactory ();
		}

		private void HideIconFactoryAndCollection()
		{
			Zendanor.Core.MainGameFacade.Instance.GuiMainController.ShowSettingsButton(false);
			InsideDataController.Instance.GUICommon.ShowFactory(false);
		}

		private void EnableAndSetDoll()
		{
			Zendanor.Core.MainGameFacade.Instance.DollController.SetDollEnable(false);

			// Offsets the doll by +35 on x and -120 on z from the shop. A shop at (10, 0, 200)
			// gives (45, 0, 80). The doll was disabled just above, so it stays hidden until
			// SpawnDoll enables it.
			Vector3 factoryWP = new Vector3(Zendanor.Core.MainGameFacade.Instance.MapController.DollShop.transform.position.x + 35.0f, 
			                                Zendanor.Core.MainGameFacade.Instance.MapController.DollShop.transform.position.y, 
			                                Zendanor.Core.MainGameFacade.Instance.MapController.DollShop.transform.position.z - 120.0f);

			Zendanor.Core.MainGameFacade.Instance.DollController.SetDollPosition(factoryWP);
		}

		private void MoveCameraToFactory()
		{
			// SpawnDoll is the completion callback, so everything after this waits for the camera
			// move to finish.
			MoveCameraTo(Zendanor.Core.MainGameFacade.Instance.MapController.DollShop.transform.position, 
			             1.0f, 
			             SpawnDoll);
		}

		private void ShowBubbles()
		{
			Debug.LogError("ShowBubble!");
		}

		private void SpawnDoll()
		{						
			Zendanor.Core.MainGameFacade.Instance.DollController.SetDollEnable(true);
			IndicateToFactory ();
			WaitEnterToFactory ();
		}

		private void IndicateToFactory()
		{
			Zendanor.Core.MainGameFacade.Instance.MapController.DollShop.SetBlink();
		}
		
		private void WaitEnterToFactory()
		{
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToDollShop);

			// Only input is unlocked here. The GUI lock from Execute stays on, so the shop object
			// set next is the one thing to tap.
			LockInput(false);

			SetObjectForTap(Zendanor.Core.MainGameFacade.Instance.MapController.DollShop.gameObject);
		}
	}
}
