/*
 * Kind of award a task series gives, stored as an int in GameTasksSeriesInfo.award.
 */
namespace Zendanor
{
    public enum GameTasksSeriesAward
    {
        COOKIES
    }
}
