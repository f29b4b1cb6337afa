/*
 * Saved tasks: active and awaiting-award task records, the last level processed for tasks, the
 * active and completed series of each doll and when the series are next rebuilt.
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class GameTaskManagerData
	{
		public List<GameTaskInfo> activeTasksInfo;
		public List<GameTaskInfo> compliteTaskInfo;
		public int lastProcessedLevel;
		public List<GameTasksSeriesInfo> activeTasksSeries;
		public List<GameTasksSeriesInfo> compliteTasksSeries;
		public DateTime dataCreateTasksSeries;

		public GameTaskManagerData()
		{
			activeTasksInfo			= new List<GameTaskInfo>();
			compliteTaskInfo		= new List<GameTaskInfo>();
			lastProcessedLevel		= 0;
			activeTasksSeries		= new List<GameTasksSeriesInfo>();
			compliteTasksSeries		= new List<GameTasksSeriesInfo>();
			dataCreateTasksSeries	= DateTime.MinValue;
		}
	}
}
