// Stand-in for the HOTween plug-in: the callbacks that ApplyCallback sets.
namespace Holoville.HOTween
{
    public enum CallbackType { OnUpdate, OnStepComplete, OnComplete }
}
