/*
 * Holds a single task row for the task award popup; SetTaskModel shows the task forced into its
 * checked state with no callback, and GetTaskModel hands the same task back to the controller.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor;

namespace Zendanor
{
	public class PopupTaskAwardView : MonoBehaviour
	{
		public tk2dTextMesh lblText;	
		public tk2dTextMesh lblCookiesAward;
		public tk2dTextMesh lblCrystalsAward;	
		public tk2dUIItem btnExit;	
		public GameObject OkArrow;
		public tk2dSprite icon;

		[SerializeField] private GUITaskItem TaskItem;

		public void SetTaskModel(GameTask _model)
		{
			TaskItem.SetModel (_model);
			TaskItem.SetChecked (null, false, true);
		}

		public GameTask GetTaskModel() {
			return TaskItem.TaskModel;
		}
	}
}
