// Stand-in for the HOTween plug-in: how a loop starts again (from the start, or back and forth).
namespace Holoville.HOTween
{
    public enum LoopType { Restart, Yoyo }
}
