/*
 * Two tutorial steps that hand off through the shared tutorial state. The first replays the doll
 * collection: it locks the GUI, hides the first eight collection slots, reveals slots 0, 1 and 2
 * one at a time on timers, and lets the controller's ShowDolls coroutine reveal the rest. It then
 * restricts the GUI to the collection exit button and waits for the return to the main game. The
 * second step points an arrow at the task button and waits for the task list to open.
 */
using CytaVan.Core;
using UnityEngine;
using Zendanor.Collection;
using Zendanor;
using Zendanor.Debugging;
using System;
using Zendanor.Core;

namespace Zendanor {
	public class TP2_TS_8_EnterToCollection_WaitEnterToMainGame : TutorialStep {
		
		public TP2_TS_8_EnterToCollection_WaitEnterToMainGame()
			: base() {
		}

		public override void Execute ()
		{
			Debug.Log("-------------------------------------------TP2_TS_8_EnterToCollection_WaitEnterToMainGame.");
			// Clearing the state first means the tutorial waits on nothing during the reveal,
			// until WaitEnterToMainGame sets isWaitEnterToMainGame at the end.
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);
			LockGUI(true);
			HideAllDolls();
			// Timeline from Execute: slot 0 appears at about 2 s (1 s here plus ShowItem's own 1 s
			// delay), slot 1 at about 4 s, slot 2 at about 6 s, and ShowAllDolls starts at 7 s.
			// Each method is scheduled by its name string, so renaming one also needs its string
			// changed here.
			Invoke("ShowDOll_1", 1.0f);
			Invoke("ShowDOll_2", 3.0f);
			Invoke("ShowDOll_3", 5.0f);
			Invoke("ShowAllDolls", 7.0f);
		}

		private void HideAllDolls() 
		{
			CollectionGUIController collectionGUIController = UnityEngine.Object.FindObjectOfType<CollectionGUIController>();
			if (collectionGUIController != null) {
				// Assumes GetCollectItem returns a view for every index from 0 to 7. The bound 8
				// matches the upper argument later passed to ShowDolls.
				for (int i = 0; i < 8; i++) {
					GUICollectItem item =  collectionGUIController.GetCollectItem (i);
					item.HideItem();
				}
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_8_EnterToCollection_WaitEnterToMainGame : not found collectionGUIController.");
			}
		}

		private void ShowDOll_1() 
		{
			CollectionGUIController collectionGUIController = UnityEngine.Object.FindObjectOfType<CollectionGUIController>();
			if (collectionGUIController != null) {
				// Hiding the slot right before scheduling ShowItem makes each reveal start from an
				// empty slot.
				collectionGUIController.GetCollectItem (0).HideItem();
				collectionGUIController.GetCollectItem (0).Invoke("ShowItem", 1.0f);
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_8_EnterToCollection_WaitEnterToMainGame : not found collectionGUIController.");
			}
		}

		private void ShowDOll_2() 
		{
			CollectionGUIController collectionGUIController = UnityEngine.Object.FindObjectOfType<CollectionGUIController>();
			if (collectionGUIController != null) {
				collectionGUIController.GetCollectItem (1).HideItem();
				collectionGUIController.GetCollectItem (1).Invoke("ShowItem", 1.0f);
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_8_EnterToCollection_WaitEnterToMainGame : not found collectionGUIController.");
			}
		}

		private void ShowDOll_3() 
		{
			CollectionGUIController collectionGUIController = UnityEngine.Object.FindObjectOfType<CollectionGUIController>();
			if (collectionGUIController != null) {
				collectionGUIController.GetCollectItem (2).HideItem();
				collectionGUIController.GetCollectItem (2).Invoke("ShowItem", 1.0f);
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_8_EnterToCollection_WaitEnterToMainGame : not found collectionGUIController.");
			}
		}

		/// <summary>
		/// Runs last, one second after ShowDolls calls back. The GUI is restricted to the exit
		/// button and the exit arrow is shown first; only then is the wait state set and the GUI
		/// lock lifted.
		/// </summary>
		private void WaitEnterToMainGame()
		{
			var cameraCollection = UnityEngine.Object.FindObjectOfType<GUICollectionView>();
			if (cameraCollection != null) {
				InsideDataController.Instance.InputLogic.LockGUIExceptTarget(cameraCollection.btnExit);
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_8_EnterToCollection_WaitEnterToMainGame : not found GUIFactoryView.");
			}

			var collectionGUIController = UnityEngine.Object.FindObjectOfType<CollectionGUIController>();
			if (collectionGUIController != null) {
				collectionGUIController.ActivateExitArrow();
			} else {
				MonoLog.LogError(MonoLog.Channel.All, "TP2_TS_8_EnterToCollection_WaitEnterToMainGame : not found CollectionGUIController.");
			}
			
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);
			
			LockGUI(false);
		}

		private void ShowAllDolls()
		{
			// Arguments 3, 8 and 0.5f continue on from the slots 0 to 2 revealed above. The
			// completion delegate is the only path to WaitEnterToMainGame, so the step goes no
			// further until the coroutine calls it.
			tutorialController.StartCoroutine(tutorialController.ShowDolls(3, 8, 0.5f, delegate() {
				Invoke("WaitEnterToMainGame", 1.0f);
			}));
		}
	}
    /** WAIT TAP QUEST **/
	public class TP2_TS_9_EnterToMainGame_WaitTapTask : TutorialStep {
		
		public TP2_TS_9_EnterToMainGame_WaitTapTask()
			: base() {
		}

		public override void Execute ()
		{
			Debug.Log("-------------------------------------------TP2_TS_9_EnterToMainGame_WaitTapTask.");
			InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.NONE);
			LockGUI(true);
			// Input is locked here and this step never releases it; WaitTapTask lifts only the GUI
			// lock.
			LockInput(true);
			WaitTapTask();
		}

		private void WaitTapTask() {
			SetGUIForTap(MainGameFacade.Instance.MainGUIView.GetTaskButton());
			MainGameFacade.Instance.GuiMainController.ActivateArrowTask(true);

			LockGUI(false);
			tutorialController.SetTutorialState(Constants.TutorialState.isWaitShowTasksList);

		}
	}
}
