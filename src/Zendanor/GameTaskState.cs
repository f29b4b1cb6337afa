/*
 * Progress of one task, stored as an int in GameTaskInfo.state. A new task is NOT_COMPLITED; the
 * series marks it COMPLITE_AND_NOT_PROCESSED when its condition is met, and the cloud marks it
 * COMPLITE_AND_PROCESSED once its award is shown.
 */
namespace Zendanor
{
    public enum GameTaskState
    {
        NOT_COMPLITED,
        COMPLITE_AND_NOT_PROCESSED,
        COMPLITE_AND_PROCESSED
    }
}
