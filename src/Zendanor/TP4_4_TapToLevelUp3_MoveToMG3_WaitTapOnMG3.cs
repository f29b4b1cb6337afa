/*
 * Runs after the level 3 popup tap. It locks GUI and input, moves the doll next to the third
 * mini-game at once, and starts the camera move after one second. The camera pans there over two
 * seconds. One second after it arrives, the mini-game blinks and becomes the tap target, input is
 * unlocked and the state waits for its popup to open.
 */
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor;
using Zendanor.Core;
using Zendanor.Debugging;
using Holoville.HOTween.Core;

namespace Zendanor
{
	public class TP4_4_TapToLevelUp3_MoveToMG3_WaitTapOnMG3 : TutorialStep
	{
		
		public TP4_4_TapToLevelUp3_MoveToMG3_WaitTapOnMG3()
		{
		
		}
		
		public override void Execute()
		{
			UnityEngine.Debug.Log("-------------------------------------------TP4_4_TapToLevelUp3_MoveToMG3_WaitTapOnMG3.");
			
			this.tutorialController.SetTutorialState(TutorialState.NONE);
			
			LockGUI(true);
			LockInput(true);
			
			tutorialController.DropGUIExept();
			
			tutorialController.StartCoroutine(GameUtils.Waiting(1f, new GameUtils.SimpleCallBack(MoveCameraToMG3)));
			
			MoveDollToMG3();
			
		}
		
		private void MoveDollToMG3()
		{
			// The doll is disabled while being placed and enabled again afterwards. Its new
			// position is offset from the mini-game: a mini-game at (100, 50, 0) puts the doll at
			// (120, 50, -42).
			MainGameFacade.Instance.DollController.SetDollEnable(false);
			UnityEngine.Vector3 position = new UnityEngine.Vector3(MainGameFacade.Instance.MapController.MiniGame3.transform.position.x + 20,
			                                                       MainGameFacade.Instance.MapController.MiniGame3.transform.position.y,
			                                                       MainGameFacade.Instance.MapController.MiniGame3.transform.position.z - 42);
			MainGameFacade.Instance.DollController.SetDollPosition(position);
			MainGameFacade.Instance.DollController.SetDollEnable(true);
		}
		
		private void MoveCameraToMG3()
		{
			MoveCameraTo(MainGameFacade.Instance.MapController.MiniGame3.transform.position, 2f,

			             delegate() 
			             {
				
				// This second delay starts only in the camera move's completion callback, so it
				// counts from when the pan ends.
				tutorialController.StartCoroutine(GameUtils.Waiting(1f, new GameUtils.SimpleCallBack(WaitEnterToMG3)));
			}
			             );
			
		}
		
		
		private void WaitEnterToMG3()
		{
			MainGameFacade.Instance.MapController.MiniGame3.SetBlink();
			SetObjectForTap(MainGameFacade.Instance.MapController.MiniGame3.gameObject);
			// Only input is unlocked; the GUI stays locked from Execute.
			LockInput(false);
			
			MonoSingleton<InsideDataController>.Instance.TutorialController.SetTutorialState(TutorialState.isWaitOpenPopupMG);
		}
	}
}
