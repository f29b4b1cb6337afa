/*
 * Marks a task object; GameTask implements it.
 */
namespace Zendanor
{
    public interface IGameTask
    {
    }
}
