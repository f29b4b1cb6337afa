/*
 * Builds the daily task list from GameTaskController, with one prefab row per active task under a
 * scrollable content object, and keeps a countdown label ticking from the daily tasks timer. When
 * every shown task is complete or processed, a one-time completion step runs: it marks complete
 * tasks as processed, queues a bonus popup with a generated main-game award and closes this popup.
 * That step runs at most once per instance, triggered from a row's callback, the all-complete path
 * in LoadTasks, or OnClose, which runs it before closing. Taps are matched to rows by screen
 * distance.
 */
using UnityEngine;
using CytaVan.Core;
using Holoville.HOTween;
using Zendanor.Core;
using Zendanor;
using Zendanor.UICommon;
using Zendanor.Data;
using Zendanor.Award;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zendanor
{
	public class DailyTaskPopupController : PopUpController
	{
		private const string prefabObjPath = "Prefabs/MainGame/MapItems/";
		private int itemsCount;
		private UnityEngine.Object TaskItemPrefab;
		/// <summary>
		/// Rows in the order they were built; CheckTapObject searches them by index.
		/// </summary>
		private List<GUITaskItem> guiTaskItems;
		private GameTimer dailyTasksTimer;

		private bool AllDailyComplete;

		[SerializeField]
		private tk2dUIScrollableArea area;

		[SerializeField]
		private GameObject content;

		[SerializeField]
		private tk2dSprite awardIcon;

		[SerializeField]
		private tk2dTextMesh countdown;

		private bool DidCompleteAnimation;

		protected override void OnStart(object args)
		{
			base.OnStart(args);

			var prefabPath = "Prefabs/GUI/prf_TaskItemBack";
			
			TaskItemPrefab = Resources.Load (prefabPath);
			guiTaskItems = new List<GUITaskItem> ();

			OnContentChanged ();

			dailyTasksTimer = MonoSingleton<GameTaskController>.Instance.GetDailyTasksTimer ();

			if ( dailyTasksTimer == null || dailyTasksTimer.IsStopped ) {
				Debug.LogWarning ("DailyTaskPopupController :: dailyTasksTimer isn't running");
			}
		}

		private void Update() {
			if (dailyTasksTimer == null) {
				return;
			}

			var ts = dailyTasksTimer.GetRemainingTime ();

			// Shows the hours, minutes and seconds left, e.g. 3725 s gives 01:02:05; once the
			// timer stops or runs out, the label is hidden.
			if (!dailyTasksTimer.IsStopped && ts.TotalSeconds > 0) {
				string timeleft = string.Format ("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
				countdown.text = timeleft;
			} else {
				countdown.text = "stopped!";
				countdown.gameObject.SetActive(false);
			}
		}

		public override void OnClose() {
			// Runs the completion step first if it has not run yet; if that step has already
			// queued the bonus and closed the popup, nothing more is done.
			if (!DidCompleteAnimation && OnCompleteAnimation ()) {
				return;
			}

			base.OnClose ();
		}

		protected override InputLogic.GUIStateEnum GetPopupState()
		{
			return InputLogic.GUIStateEnum.TASK_POPUP;
		}

		public void OnContentChanged() {
			LoadTasks ();
			CheckGUILock ();
		}

		private List<GameTask> tasks;
		
		private void LoadTasks()
		{
			itemsCount = 0;
			tasks = MonoSingleton<GameTaskController>.Instance.GetDailyMissions().ToList();
			var completedPrevios = 0;

			foreach(var task in tasks) {
				// Null tasks and tasks in NONE get no row, so row positions stay contiguous.
				if(task == null || task.DailyState == (int)DailyTaskState.NONE) continue;

				guiTaskItems.Add (SetGUITaskItem(task, itemsCount));
				itemsCount++;

				if(task.DailyState == (int)DailyTaskState.DAILY_COMPLETE || task.DailyState == (int)DailyTaskState.DAILY_PROCESSED) {
					completedPrevios++;
				}
			}

			area.ContentLength = itemsCount - 1;

			// All shown tasks must be complete or processed, and at least one must be shown: 3
			// rows with 2 complete and 1 processed qualify; 0 rows do not.
			AllDailyComplete = itemsCount == completedPrevios && itemsCount > 0;
			
			if(AllDailyComplete) {
				GameUtils.Waiting (2, OnCompleteAnimationCallback);
			}
		}

		private void CheckGUILock()
		{
			var components = GetComponentsInChildren<tk2dUIItem>();
			foreach(var c in components) {
				// && binds tighter than ||, so an item is disabled when the whole GUI is locked,
				// or when an exception lock is active and the item is not the excepted one.
				c.enabled = !(
					MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIState() || 
					MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIExceptState() && c != MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIExceptObject()
					);
			}
		}

		private GUITaskItem SetGUITaskItem(GameTask _task, int position)
		{
			if (TaskItemPrefab == null)
				return null;

			GameObject spriteObj = Instantiate (TaskItemPrefab) as GameObject;

			spriteObj.transform.parent = content.transform;
			// Rows stack downward 1.5 units apart, e.g. position 2 sits at y = -3.
			spriteObj.transform.localPosition = new Vector3 (0, -position * 1.5f, 0);

			var guiTaskItem = spriteObj.GetComponent<GUITaskItem>();

			if(guiTaskItem != null) {
				guiTaskItem.SetModel(_task);
				// The row receives the completion step as its callback, along with the task's
				// daily state.
				guiTaskItem.SetChecked (new Action (OnCompleteAnimationCallback), _task.DailyState);
			}

			return guiTaskItem;
		}

		private void OnCompleteAnimationCallback() {
			OnCompleteAnimation ();
		}

		/// <summary>
		/// Returns true only when it closed the popup; the flag makes every later call return false
		/// at once.
		/// </summary>
		private bool OnCompleteAnimation() {
			if ( DidCompleteAnimation ) {
				return false;
			}

			DidCompleteAnimation = true;

			foreach(var task in tasks) {
				if(task == null) continue;

				if(task.DailyState == (int)DailyTaskState.DAILY_COMPLETE) {
					// Processed tasks still count toward AllDailyComplete on the next load.
					task.SetDailyState(DailyTaskState.DAILY_PROCESSED);
					Debug.Log("Complete task " + task.TypeName + " was marked as " + DailyTaskState.DAILY_PROCESSED);
				}
			}

			if(AllDailyComplete) {
				var awardId = MonoSingleton<InsideDataController>.Instance.AwardGenerator.ChooseAwardForType (AwardGenerator.BoxAwardType.MAIN_GAME);
				var cookieAward = MonoSingleton<InsideDataController>.Instance.AwardGenerator.GenerateAward (awardId);
				
				MonoSingleton<PopUpManager>.Instance.ShowNextPopUp<BonusPopupController> (cookieAward, false);
				
				// base.OnClose is called directly rather than this class's OnClose.
				base.OnClose ();

				return true;
			}

			return false;
		}

		public void TapEvent (GameObject obj, Vector3 pos)
		{
			// Only the x and y of the position are used, and the hit index is discarded.
			CheckTapObject (new Vector2 (pos.x, pos.y));
		}

		private int CheckTapObject (Vector2 pos)
		{
			int index = -1;

			Vector2 viewpos;

			for (int i = 0; i < guiTaskItems.Count; i++) {
				viewpos = MainGameFacade.Instance.UICamera.WorldToScreenPoint (guiTaskItems [i].transform.position);

				// The hit box is ±200 by ±50 pixels, scaled from a 1024×768 layout with integer
				// division, e.g. ±400 horizontally on a 2048-wide screen. The first row in range
				// wins and its index is returned; with no hit, the result is -1.
				if (Mathf.Abs (viewpos.x - pos.x) < 200 * Screen.width / 1024 && Mathf.Abs (viewpos.y - pos.y) < 50 * Screen.height / 768) {
					MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
					index = i;
					guiTaskItems [i].OnTaskClick ();
					break;
				}
			}

			return index;
		}
	}
}
