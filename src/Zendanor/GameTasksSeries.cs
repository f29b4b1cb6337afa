/*
 * Runs one doll's tasks in list order, where only the first not-completed task is active and
 * receives events. When the active task completes, Check marks it completed but not processed,
 * returns it and moves to the next one. When no task remains, the series state becomes completed
 * but not awarded. A series that is already completed and awarded never gets an active task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zendanor
{
	public class GameTasksSeries
	{
		private GameTasksSeriesInfo _taskSeriesInfo;
		private List<GameTask> _tasks;
		private GameTask _activeTask;

		public GameTasksSeries (GameTasksSeriesInfo info, List<GameTask> tasks)
		{
			_taskSeriesInfo = info;
			_tasks = tasks;
			Init();
		}

		public GameTasksSeriesInfo TaskSeriesInfo{
			get { return _taskSeriesInfo; }
		}
		public int DollId{
			get { return _taskSeriesInfo.dollId; }
		}
		public List<GameTask> Tasks{
			get { return _tasks; }
		}
		public GameTasksSeriesAward Award{
			get { return (GameTasksSeriesAward)_taskSeriesInfo.award; }
		}
		public GameTasksSeriesState State{
			get { return (GameTasksSeriesState)_taskSeriesInfo.state; }
		}
		public GameTask ActiveTask{
			get { return _activeTask; }
		}

		private void Init(){
			// Awarded series skip FindActivTask, which would otherwise overwrite their state with
			// completed-not-awarded when no task is open.
			if(_taskSeriesInfo.state != (int)GameTasksSeriesState.TASKS_AND_AWARDED){
				_activeTask = FindActivTask(_tasks);
			}
		}

		public void SetState(GameTasksSeriesState state){
			_taskSeriesInfo.state = (int)state;
		}

		/// <summary>
		/// Returns the task that has just completed. Returns null when there is no active task or
		/// its count is not reached yet.
		/// </summary>
		public GameTask Check(Constants.GameTaskKeys key, object param){
			if(_activeTask != null && _activeTask.Check(key, param)){
				_activeTask.SetState(GameTaskState.COMPLITE_AND_NOT_PROCESSED);
				var result = _activeTask;
				_activeTask = FindActivTask(_tasks);
				return result;
			}
			return null;
		}

		private GameTask FindActivTask(List<GameTask> tasks){
			for(int i = 0; i < tasks.Count; i++){
				if(tasks[i].State == GameTaskState.NOT_COMPLITED){
					return tasks[i];
				}
			}
			_taskSeriesInfo.state = (int)GameTasksSeriesState.TASKS_COMPLITED_NOT_AWARDED;
			return null;
		}

		public override bool Equals (System.Object obj)
		{
			// Two series are equal when they have the same doll id and the same state. Their task
			// lists are not compared.
			if(obj != null){
				GameTasksSeries series = (GameTasksSeries)obj;
				if(this.DollId != series.DollId){
					return false;
				}
				if(this.State != series.State){
					return false;
				}
				return true;
			}
			return base.Equals(obj);
		}
	}
}
