// Stand-in for the HOTween plug-in: a tween of named fields or properties of one target.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        readonly object target;
        readonly List<TweenProp> props = new List<TweenProp>();
        readonly bool isFrom;
        readonly bool speedBased;
        readonly EaseType easeType;
        readonly float amplitude, period;

        internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
        {
            this.target = target;
            this.duration = duration;
            this.isFrom = isFrom;
            delay = parms.delay;
            loops = parms.loops;
            loopType = parms.loopType;
            easeType = parms.easeType;
            amplitude = parms.amplitude;
            period = parms.period;
            speedBased = parms.speedBased;
            ApplyCallback(CallbackType.OnComplete, parms.onComplete);
            foreach (TweenParms.PropParms p in parms.props)
            {
                TweenProp prop = TweenProp.Find(target, p);
                if (prop != null) props.Add(prop);
            }
            if (isFrom)
            {
                // A From tween shows its start value at once.
                started = true;
                Startup();
                Render(0);
            }
            HOTween.Add(this);
        }

        /// <summary>True when the target is a UnityEngine.Object that has been destroyed.</summary>
        internal bool TargetDestroyed { get { return target is UnityEngine.Object o && o == null; } }

        internal override bool Tweens(object obj) { return ReferenceEquals(target, obj); }

        internal override void Startup()
        {
            foreach (TweenProp p in props) p.Startup(target, isFrom);
            if (speedBased && props.Count > 0) duration = duration > 0 ? props[0].Distance() / duration : 0;
        }

        internal override void Render(float position)
        {
            if (TargetDestroyed)
            {
                killed = true;
                return;
            }
            float t = Penner.Ease(easeType, duration > 0 ? position / duration : 1, amplitude, period);
            foreach (TweenProp p in props) p.Apply(target, t);
        }
    }
}
