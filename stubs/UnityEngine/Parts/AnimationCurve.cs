// Stand-in for Unity's AnimationCurve: a curve without keys, which reads 0 everywhere as Unity's empty curve does.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time) { return 0f; }
    }
}
