// Stand-in for the HOTween plug-in: what a callback with parameters receives.
namespace Holoville.HOTween
{
    public class TweenEvent
    {
        public readonly object[] parms;

        internal TweenEvent(object[] parms) { this.parms = parms; }
    }
}
