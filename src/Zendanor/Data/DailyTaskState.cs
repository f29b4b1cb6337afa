/*
 * Daily task states: tasks in NONE get no list row, and COMPLETE becomes PROCESSED when the daily
 * popup's completion step runs.
 */
namespace Zendanor.Data
{
	public enum DailyTaskState : int
	{
		NONE,
		DAILY_INPROGRESS,
		DAILY_COMPLETE,
		DAILY_PROCESSED,
		DAILY_PENDING,

		// The task manager and the task list name the same states so.
		UNINITIALIZED			= NONE,
		COMMON					= NONE,
		DAILY					= DAILY_INPROGRESS,
		WITH_AWARD_AVAILIBLE	= DAILY_COMPLETE,
		COMPLETED				= DAILY_PROCESSED
	}
}

namespace Zendanor
{
	public class TaskItem
	{
		public int checks1 = 0;

		// award for task
		public int award = 0;
	}
}
