/*
 * Progress of a doll's task series, stored as an int in GameTasksSeriesInfo.state. The values start
 * at 1: MapDollsController looks for state 1 (open series) and shows the exclamation below 3 (not
 * yet awarded). COMPLITE and COMPLITE_AND_PROCESSED are the names the map and the chest use for
 * the same two states.
 */
namespace Zendanor
{
    public enum GameTasksSeriesState
    {
        TASKS_NOT_COMPLITED = 1,
        TASKS_COMPLITED_NOT_AWARDED = 2,
        TASKS_AND_AWARDED = 3,

        COMPLITE = TASKS_COMPLITED_NOT_AWARDED,
        COMPLITE_AND_PROCESSED = TASKS_AND_AWARDED
    }
}
