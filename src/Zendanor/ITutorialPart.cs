/*
 * One part of the tutorial: a prepare step and steps run one at a time.
 */
namespace Zendanor
{
    public interface ITutorialPart
    {
        bool IsFinished { get; }

        void ExecuteNextStep();

        void PrepareStep();
    }
}
