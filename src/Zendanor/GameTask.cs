/*
 * Wraps a GameTaskInfo record, exposing it through typed read-only properties and setters that
 * write straight into it. Check advances the condition's done counter when an event matches and
 * reports whether the target count is reached. GiveAward then adds the rewards to the player data
 * and marks the award processed. The counter lives in the condition object inside the record, so
 * progress stays in whatever record SetTaskInfo installs.
 */
using CytaVan.Core;
using Zendanor.Data;

namespace Zendanor{
	[UnityEngine.SerializeField]
	public class GameTask : IGameTask{

		private GameTaskInfo _taskInfo = new GameTaskInfo();

		public GameTask ()
		{

		}

		public GameTaskInfo TaskInfo{
			get{ return _taskInfo; }
		}

		public string TypeName{
			get{ return _taskInfo.typeName; }
		}

		public string Text{
			get{ return _taskInfo.text; }
		}

		public TaskCondition Condition{
			get{ return _taskInfo.condition; }
		}

		public TaskAwards Awards{
			get{ return _taskInfo.awards; }
		}

		public bool IsAwardProcessed{
			get{ return _taskInfo.isAwardProcessed; }
		}

		public int DailyState{
			get{ return _taskInfo.dailyState; }
		}

		public int DailySlot{
			get{ return _taskInfo.dailySlot; }
		}

		public GameTaskState State{
			get{ return (GameTaskState)_taskInfo.state; }
		}

		/// <summary>
		/// Stores the record by reference, so later setters write into the object that was passed
		/// in.
		/// </summary>
		public void SetTaskInfo(GameTaskInfo taskInfo){
			_taskInfo = taskInfo;
		}

		public void SetState(GameTaskState state){
			_taskInfo.state = (int)state;
		}

		public void SetAwardProcessed(){
			_taskInfo.isAwardProcessed = true;
		}

		public void SetDailyState(DailyTaskState state){
			 _taskInfo.dailyState = (int)state;
		}

		public void SetDailySlot(int slot){
			 _taskInfo.dailySlot = slot;
		}

		/// <summary>
		/// Returns true on every call once countDone reaches count, even when this event did not
		/// match, e.g. count 3 with countDone 3.
		/// </summary>
		public bool Check(Constants.GameTaskKeys key, object param){
			CheckConditions(_taskInfo.condition, key, param);
			if(_taskInfo.condition.countDone < _taskInfo.condition.count){
				return false;
			}
			if(UnityEngine.Debug.isDebugBuild){
				UnityEngine.Debug.Log("GameTask :: Check() successful, " + key);
			}
			return true;
		}

		/// <summary>
		/// Each event adds at most one to countDone. BUILD counts every event with its key. Element
		/// events must match both puzzle id and element id. Garment buy and equip events match the
		/// garment id only and ignore the doll. Mini-game events need the same game id and a score
		/// at least the target: target {4, 100} counts {4, 120} but not {4, 90}. Any other key
		/// compares a single int and skips a null event parameter.
		/// </summary>
		private void CheckConditions(TaskCondition condition, Constants.GameTaskKeys key, object param){
			if(condition.keyNameEnum == key && key == Constants.GameTaskKeys.BUILD){
				condition.countDone = condition.countDone + 1;
				return;
			}
			if(condition.keyNameEnum == key && key == Constants.GameTaskKeys.BUILD_PUZZLE_ELEMENT){
				int[] param1 = (int[]) condition.parameters;
				int[] param2 = (int[]) param;
				if(param1[0] == param2[0] && param1[1] == param2[1]){
					condition.countDone = condition.countDone + 1;
				}
				return;
			}
			if(condition.keyNameEnum == key && key == Constants.GameTaskKeys.BUY_GARMENT){
				int[] param1 = (int[]) condition.parameters;
				int[] param2 = (int[]) param;
				if(param1[1] == param2[1]){
					condition.countDone = condition.countDone + 1;
				}
				return;
			}
			if(condition.keyNameEnum == key && key == Constants.GameTaskKeys.EQUIP_GARMENT){
				int[] param1 = (int[]) condition.parameters;
				int[] param2 = (int[]) param;
				if(param1[1] == param2[1]){
					condition.countDone = condition.countDone + 1;
				}
				return;
			}
			if(condition.keyNameEnum == key && key == Constants.GameTaskKeys.MINI_GAME){
				int[] param1 = (int[]) condition.parameters;
				int[] param2 = (int[]) param;
				if(param1[0] == param2[0] && param1[1] <= param2[1]){
					condition.countDone = condition.countDone + 1;
				}
				return;
			}
			if(condition.keyNameEnum == key && param != null && ((int)condition.parameters == (int)param)){
				condition.countDone = condition.countDone + 1;
			}
		}

		/// <summary>
		/// Adds both reward amounts, even when zero, and sets the processed flag. Nothing here
		/// checks the flag first, so callers decide whether to call it.
		/// </summary>
		public void GiveAward(){
			var data = MonoSingleton<PlayerDataController>.Instance.playerDataModel;
			data.AddCookie(TaskInfo.awards.cookies);
			data.AddCrystal(TaskInfo.awards.crystals);
			SetAwardProcessed();
		}

		public override string ToString ()
		{
			return string.Format ("[GameTask: TaskInfo={0}, TypeName={1}, Text={2}, Condition={3}, Awards={4}, IsAwardProcessed={5}, DailyState={6}, DailySlot={7}]", TaskInfo, TypeName, Text, Condition, Awards, IsAwardProcessed, DailyState, DailySlot);
		}
	}
}
