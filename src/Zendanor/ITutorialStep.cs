/*
 * One step of a tutorial part.
 */
namespace Zendanor
{
    public interface ITutorialStep
    {
        void Execute();
    }
}
