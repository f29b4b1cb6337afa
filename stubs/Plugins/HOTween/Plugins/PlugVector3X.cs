// Stand-in for the HOTween plug-in: tweens the x of a Vector3 member and leaves y and z as they are.
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3X : ABSTweenPlugin
    {
        readonly float endValue;
        readonly bool isRelative;
        float from, to;

        public PlugVector3X(float endValue, bool isRelative = false)
        {
            this.endValue = endValue;
            this.isRelative = isRelative;
        }

        internal override void Startup(object start)
        {
            from = ((Vector3)start).x;
            to = isRelative ? from + endValue : endValue;
        }

        internal override object Evaluate(object current, float t)
        {
            Vector3 v = (Vector3)current;
            v.x = from + (to - from) * t;
            return v;
        }
    }
}
