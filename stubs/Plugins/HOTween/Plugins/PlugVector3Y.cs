// Stand-in for the HOTween plug-in: tweens the y of a Vector3 member and leaves x and z as they are.
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Y : ABSTweenPlugin
    {
        readonly float endValue;
        readonly bool isRelative;
        float from, to;

        public PlugVector3Y(float endValue, bool isRelative = false)
        {
            this.endValue = endValue;
            this.isRelative = isRelative;
        }

        internal override void Startup(object start)
        {
            from = ((Vector3)start).y;
            to = isRelative ? from + endValue : endValue;
        }

        internal override object Evaluate(object current, float t)
        {
            Vector3 v = (Vector3)current;
            v.y = from + (to - from) * t;
            return v;
        }
    }
}
