// Stand-in for the HOTween plug-in: the callback delegates.
namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_tweenEvent);
    }
}
