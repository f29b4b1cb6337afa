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
		DAILY_PENDING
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
