// Stand-in for the HOTween plug-in: moves a Vector3 member from where it is through the given points.
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Path : ABSTweenPlugin
    {
        readonly Vector3[] points;
        readonly PathType pathType;
        Vector3[] path;
        float[] reach;  // path length up to each point

        public PlugVector3Path(Vector3[] path, PathType pathType)
        {
            points = path;
            this.pathType = pathType;
        }

        internal override void Startup(object start)
        {
            path = new Vector3[points.Length + 1];
            path[0] = (Vector3)start;
            points.CopyTo(path, 1);
            reach = new float[path.Length];
            for (int i = 1; i < path.Length; i++) reach[i] = reach[i - 1] + (path[i] - path[i - 1]).magnitude;
        }

        internal override object Evaluate(object current, float t)
        {
            int last = path.Length - 1;
            if (last == 0) return path[0];
            float d = t * reach[last];
            int i = 0;
            while (i < last - 1 && d > reach[i + 1]) i++;
            float length = reach[i + 1] - reach[i];
            float u = length > 0 ? (d - reach[i]) / length : 1;
            Vector3 p1 = path[i], p2 = path[i + 1];
            if (pathType == PathType.Linear) return p1 + (p2 - p1) * u;
            Vector3 p0 = path[i > 0 ? i - 1 : 0], p3 = path[i + 2 <= last ? i + 2 : last];
            // Catmull-Rom through p1 and p2.
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
        }
    }
}
