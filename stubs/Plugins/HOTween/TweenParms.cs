// Stand-in for the HOTween plug-in: the fluent settings of a Tweener (members, ease, loops, delay, OnComplete).
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal sealed class PropParms
        {
            internal string name;
            internal object value;
            internal ABSTweenPlugin plugin;
            internal bool isRelative;
        }

        internal readonly List<PropParms> props = new List<PropParms>();
        internal EaseType easeType = EaseType.EaseOutQuad;
        internal float amplitude, period;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal float delay;
        internal bool speedBased;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string propName, ABSTweenPlugin plugin)
        {
            props.Add(new PropParms { name = propName, plugin = plugin });
            return this;
        }

        /// <summary>With useSpeedAsDuration the tween's duration is read as units (degrees for a rotation) per second.</summary>
        public TweenParms Prop(string propName, object endValue, bool isRelative = false, bool useSpeedAsDuration = false)
        {
            props.Add(new PropParms { name = propName, value = endValue, isRelative = isRelative });
            speedBased |= useSpeedAsDuration;
            return this;
        }

        public TweenParms Ease(EaseType easeType) { return Ease(easeType, 0, 0); }

        internal TweenParms Ease(EaseType easeType, float amplitude, float period)
        {
            this.easeType = easeType;
            this.amplitude = amplitude;
            this.period = period;
            return this;
        }

        public TweenParms Loops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public TweenParms Delay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms callback, params object[] parms)
        {
            onComplete = callback == null ? null : () => callback(new TweenEvent(parms));
            return this;
        }
    }
}
