/*
 * Serializable record of one task: its type name, condition, awards, text and daily and progress
 * states, kept as ints. The constructor gives a non-daily, not completed, unawarded default.
 */
using UnityEngine;
using JsonFx.Json;
using Zendanor.Data;

namespace Zendanor{
	[SerializeField]
	public class GameTaskInfo
	{
		public string typeName;
		public TaskCondition condition;
		public TaskAwards awards;
		public string text;
		public bool isAwardProcessed;
		public int dailyState;
		public int dailySlot;
		public int state; //GameTaskState

		public GameTaskInfo(){
			typeName = GameTaskType.None.ToString();
			condition = new TaskCondition ();
			awards = new TaskAwards();
			text = string.Empty;
			isAwardProcessed = false;
			dailyState = (int)DailyTaskState.UNINITIALIZED;
			dailySlot = 0;
			state = (int)GameTaskState.NOT_COMPLITED;
		}
	}
}
