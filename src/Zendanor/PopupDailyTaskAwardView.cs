/*
 * Wraps a daily task plate: LoadTasks has the plate load its tasks and returns the count. With at
 * least three tasks it plays the plate's completion animation; otherwise it logs a warning.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor;

namespace Zendanor
{
	public class PopupDailyTaskAwardView : MonoBehaviour
	{
		public tk2dTextMesh lblText;	
		public tk2dTextMesh lblCookiesAward;
		public tk2dTextMesh lblCrystalsAward;	
		public tk2dUIItem btnExit;	
		public GameObject OkArrow;
		public tk2dSprite icon;

		[SerializeField] private GUIDailyTaskPlate TaskItem;	

		public int LoadTasks() {
			var tasksCompleted = TaskItem.LoadTasks ();

			if (tasksCompleted < 3) {
				Debug.LogWarning ("PopupDailyTaskAwardView :: SetTaskModel failed to find daily tasks");
			} else {
				TaskItem.AnimateComplete (TaskItem.AllDailyComplete);
			}

			return tasksCompleted;
		}
	}
}
