/*
 * Builds and runs the task list popup. On start it loads the task item prefab and fills the list
 * from active tasks that are neither done nor started-black. The order is scrambled, mini-game
 * tasks become stacked item objects under content, and the garment task goes to the content
 * manager, which lays out the regions. Timed coroutines then scale in the garment item and, after
 * it, the mini-game items. Taps arrive through TapEvent and are hit-tested against each item's
 * screen position, and LockInputExceptTaskPosition can limit them to a single item.
 */
using UnityEngine;
using CytaVan.Core;
using System.Collections.Generic;
using System;
using Zendanor.Core;
using Zendanor.Constants;
using CytaVan.Domain;
using CytaVan.Utils;

namespace Zendanor
{
	public class TaskPopupController : PopUpController
	{
		private const string prefabObjPath = "Prefabs/MainGame/MapItems/";
		private const string DebugTextMask = "Tasks {0}, Daily progress {1}/{2}/{3}";
		public tk2dUIScrollableArea ScrollArea;
		public GameObject content;
		[SerializeField]
		private tk2dUIItem GiftButton;
		[SerializeField]
		private tk2dTextMesh debugText;
		
		/// <summary>
		/// Index of the only item a tap may reach, or -1 when taps are not limited;
		/// LockInputExceptTaskPosition sets it and CheckTapObject clears it.
		/// </summary>
		private int unlockedPosition = -1;
		private int dailyCount = 0;
		
		[SerializeField]
		private TaskPopupContentManager RegionsContentManager;
		
		private int mgTasksCount = 0;
		private UnityEngine.Object TaskItemPrefab;
		
		/// <summary>
		/// Mini-game items in placement order; the item at index i sits at local y = -i under
		/// content, and the same index is used by GetTaskByIndex and the tap test.
		/// </summary>
		private List<GUITaskItem> minigameGUITaskItems;

		protected override void OnStart(object args)
		{
			base.OnStart(args);
            if (RegionsContentManager == null)
            {
                RegionsContentManager = GetComponent<TaskPopupContentManager>();
            }
			// The prefab must be loaded before OnContentChanged runs, because TastToGUIItem
			// returns null while it is missing.
			var prefabName = "Prefabs/GUI/prf_TaskItemBack";
			TaskItemPrefab = Resources.Load(prefabName);
			minigameGUITaskItems = new List<GUITaskItem>();
			OnContentChanged();
			if (MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
			{
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(Constants.TutorialState.isWaitShowTasksList);
			}
		}
		
		protected override InputLogic.GUIStateEnum GetPopupState()
		{
			return InputLogic.GUIStateEnum.TASK_POPUP;
		}

		public void OnContentChanged()
		{
			LoadTasks();
			CheckGUILock();
		}

		private void LoadTasks()
		{
			mgTasksCount = 0;
			foreach (var oldItem in minigameGUITaskItems)
			{
				if (oldItem != null)
				{
					Destroy(oldItem.gameObject);
				}
			}
			minigameGUITaskItems.Clear();
			var tasks = MonoSingleton<GameTaskController>.Instance.GetListActiveTasks();
			var randomGen = new System.Random();
			// Shuffling the list places mini-game tasks in a different order each time.
			for (int i = tasks.Count - 1; i > 0; i--)
			{
				int j = randomGen.Next(i + 1);
				var swapTask = tasks[i];
				tasks[i] = tasks[j];
				tasks[j] = swapTask;
			}
			GameTask dressTask = null;
			foreach (GameTask task in tasks)
			{
				if (task.DailyState == (int)Data.DailyTaskState.DAILY_COMPLETE 
					|| task.DailyState == (int)Data.DailyTaskState.DAILY_PROCESSED)
				{
					continue;
				}
				// Only one garment task is kept: if several qualify, the last one met wins.
				switch (task.Condition.keyNameEnum)
				{
					case GameTaskKeys.MINI_GAME:
						minigameGUITaskItems.Add(TastToGUIItem(task, mgTasksCount));
						mgTasksCount++;
						break;
					case GameTaskKeys.BUY_GARMENT:
						dressTask = task;
						break;
					default:
						break;
				}
			}
			var garmentGUITask = RegionsContentManager.InitTasks(dressTask);
            // Each item takes one unit of height, so four items give a content length of 3.
            ScrollArea.ContentLength = mgTasksCount - 1;

			// The delay waits 0.25 s for each of the content manager's daily animations. With 2 of
			// them it is 0.1 + 0.5 + 0.2 = 0.8 s, and the mini-game list starts 0.15 s later, at
			// 0.95 s.
			float workspaceEnableTime = 0.1f + (this.RegionsContentManager.DailyAnimationsCount * 0.25f) + 0.2f;
			StartCoroutine(GameUtils.Waiting(workspaceEnableTime, delegate {
				garmentGUITask.AnimateScale(0);
			}));
			StartCoroutine(GameUtils.Waiting(workspaceEnableTime + 0.15f, delegate {
				AnimateTaskList();
			}));
		}

		private void AnimateTaskList()
		{
			// Each item gets its list index, while the garment item was given 0.
			for (int i = 0; i < minigameGUITaskItems.Count; i++)
			{
				minigameGUITaskItems[i].AnimateScale(i);
			}
		}
		
		private void CheckGUILock()
		{
			// A button is enabled only while the GUI is not locked. While an except-lock is
			// active, only the excepted object stays enabled.
			var guiItems = this.GetComponentsInChildren<tk2dUIItem> ();
			
			foreach (var item in guiItems) 
			{
				item.enabled = (!MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIState() && ! (MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIExceptState () && item != (UnityEngine.Object)MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIExceptObject ()));
			}
		}

		public GUITaskItem GetTaskByIndex(int i)
		{
			if (minigameGUITaskItems != null && minigameGUITaskItems[i] != null) 
			{
				return minigameGUITaskItems[i];	
			}
			else 
			{
				return null;
			}
		}
		
		public List<GUITaskItem> GetTaskList()
		{
			return this.minigameGUITaskItems;
		}
		
		private GUITaskItem TastToGUIItem(GameTask _task, int position)
		{
			if(TaskItemPrefab == null)
			{
				return null;
			}
			GameObject itemObj = (GameObject)GameObject.Instantiate(TaskItemPrefab);
			itemObj.transform.parent = content.transform;		
			// Items stack downward one unit apart, which matches the ContentLength set in
			// LoadTasks.
			itemObj.transform.localPosition = new Vector3(0, -position, 0);
			var item = itemObj.GetComponent<GUITaskItem>();
			if(item != null)
			{
				item.SetModel(_task);
			}
			
			return item;
		}

		public void OnAchievmentsClick()
		{
			Debug.Log("TaskPopupController: OnAchievmentsClick");
            Action achievmentsAction = delegate
            {
                MonoSingleton<PlayContext>.Instance.AuthenticateLocalPlayer();
                MonoSingleton<PlayContext>.Instance.ShowGameCenterViewController(GameCenterScreenType.Achievements, GameCenterTimeScope.AllTime, null);
            };
            // Game Center achievements open only after the internet check passes; otherwise a
            // network error message is shown.
            StartCoroutine(NetworkService.CheckInternet(achievmentsAction, delegate(string errorMsg)
            {
                GameUtils.ShowNetworkErrorMessage();
            }));
		}
		
		public void OnGiftsClick()
		{
            Debug.Log("TaskPopupController: OnGiftsClick");

            Action giftsAction = delegate
            {
                MonoSingleton<PlayContext>.Instance.AuthenticateLocalPlayer();
                MonoSingleton<PlayContext>.Instance.ShowGameGifts();
            };
            StartCoroutine(NetworkService.CheckInternet(giftsAction, delegate(string errorMsg)
            {
                GameUtils.ShowNetworkErrorMessage();
            }));
		}
		
		public void TapEvent(GameObject obj, Vector3 pos)
		{
			CheckTapObject(new Vector2(pos.x, pos.y));
		}
		
		/// <summary>
		/// The hit box is scaled from a 1024x768 layout. On a 2048x1536 screen a tap counts within
		/// 300 px horizontally and 100 px vertically of the item's screen point, and the vertical
		/// bound uses integer division. The first item that matches wins.
		/// </summary>
		private int CheckTapObject(Vector2 clickPos)
		{
			int taskIndex = -1;
			var tapPos = Vector2.zero;
			for(var i = 0; i < minigameGUITaskItems.Count; i++)
			{
				tapPos = MainGameFacade.Instance.UICamera.WorldToScreenPoint(minigameGUITaskItems[i].transform.position);
				if(Mathf.Abs(tapPos.x - clickPos.x) < 150f * Screen.width / 1024 &&
				   Mathf.Abs(tapPos.y - clickPos.y) < 50 * Screen.height / 768)
				{
					taskIndex = i;
					MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
					break;
				}
			}
			// While one position is unlocked, a tap anywhere else, even on no item at all, lifts
			// the lock, turns scrolling back on and is swallowed by returning -1.
			if(unlockedPosition != -1 && unlockedPosition != taskIndex)
			{
				unlockedPosition = -1;
				ScrollArea.enabled = true;
				return -1;
			}
			if(taskIndex > -1)
			{
				minigameGUITaskItems[taskIndex].OnTaskClick();
			}
			return taskIndex;
		}

		public void LockInputExceptTaskPosition(int position)
		{
			unlockedPosition = position;
			ScrollArea.enabled = (position == -1) ? true : false;
		}
	}
}
