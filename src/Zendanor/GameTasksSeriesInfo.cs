/*
 * Serializable record of one doll's task series: its task records in order, plus the award kind
 * and series state as ints. Defaults are cookies and not completed.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

namespace Zendanor{
	public class GameTasksSeriesInfo
	{
		public int dollId;
		public List<GameTaskInfo> tasks;
		public int award;
		public int state; //GameTasksSeriesState

		public GameTasksSeriesInfo(){
			dollId = 0;
			tasks = new List<GameTaskInfo>();
			award = (int)GameTasksSeriesAward.COOKIES;
			state = (int)GameTasksSeriesState.TASKS_NOT_COMPLITED;
		}
	}
}
