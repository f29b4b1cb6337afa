// Stand-in for the HOTween plug-in: Robert Penner's easing equations on a 0..1 time and a 0..1 change.
using System;

namespace Holoville.HOTween.Core.Easing
{
    internal static class Penner
    {
        const float Pi = MathF.PI;
        const float BackS = 1.70158f;

        /// <summary>The eased fraction at time fraction t; amplitude and period shape the elastic eases (0 = default).</summary>
        internal static float Ease(EaseType type, float t, float amplitude, float period)
        {
            switch (type)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInSine: return 1 - MathF.Cos(t * Pi / 2);
                case EaseType.EaseOutSine: return MathF.Sin(t * Pi / 2);
                case EaseType.EaseInOutSine: return -0.5f * (MathF.Cos(Pi * t) - 1);
                case EaseType.EaseInQuad: return t * t;
                case EaseType.EaseOutQuad: return -t * (t - 2);
                case EaseType.EaseInOutQuad: return InOut(t, 2);
                case EaseType.EaseInCubic: return t * t * t;
                case EaseType.EaseOutCubic: return Out(t, 3);
                case EaseType.EaseInOutCubic: return InOut(t, 3);
                case EaseType.EaseInQuart: return MathF.Pow(t, 4);
                case EaseType.EaseOutQuart: return Out(t, 4);
                case EaseType.EaseInOutQuart: return InOut(t, 4);
                case EaseType.EaseInQuint: return MathF.Pow(t, 5);
                case EaseType.EaseOutQuint: return Out(t, 5);
                case EaseType.EaseInOutQuint: return InOut(t, 5);
                case EaseType.EaseInExpo: return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case EaseType.EaseOutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                case EaseType.EaseInOutExpo:
                    if (t <= 0) return 0;
                    if (t >= 1) return 1;
                    t *= 2;
                    return t < 1 ? 0.5f * MathF.Pow(2, 10 * (t - 1)) : 0.5f * (2 - MathF.Pow(2, -10 * (t - 1)));
                case EaseType.EaseInCirc: return 1 - MathF.Sqrt(1 - t * t);
                case EaseType.EaseOutCirc: t -= 1; return MathF.Sqrt(1 - t * t);
                case EaseType.EaseInOutCirc:
                    t *= 2;
                    if (t < 1) return -0.5f * (MathF.Sqrt(1 - t * t) - 1);
                    t -= 2;
                    return 0.5f * (MathF.Sqrt(1 - t * t) + 1);
                case EaseType.EaseInElastic: return Elastic(t, amplitude, period, -1);
                case EaseType.EaseOutElastic: return Elastic(t, amplitude, period, 1);
                case EaseType.EaseInOutElastic: return Elastic(t, amplitude, period, 0);
                case EaseType.EaseInBack: return t * t * ((BackS + 1) * t - BackS);
                case EaseType.EaseOutBack: t -= 1; return t * t * ((BackS + 1) * t + BackS) + 1;
                case EaseType.EaseInOutBack:
                    {
                        float s = BackS * 1.525f;
                        t *= 2;
                        if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
                        t -= 2;
                        return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                    }
                case EaseType.EaseInBounce: return 1 - BounceOut(1 - t);
                case EaseType.EaseOutBounce: return BounceOut(t);
                case EaseType.EaseInOutBounce: return t < 0.5f ? (1 - BounceOut(1 - 2 * t)) * 0.5f : BounceOut(2 * t - 1) * 0.5f + 0.5f;
            }
            return t;
        }

        // Out for power n: 1 - (1 - t)^n.
        static float Out(float t, int n) { return 1 - MathF.Pow(1 - t, n); }

        // In-out for power n: the in-curve on the first half, the out-curve on the second.
        static float InOut(float t, int n)
        {
            t *= 2;
            if (t < 1) return 0.5f * MathF.Pow(t, n);
            return 1 - 0.5f * MathF.Pow(2 - t, n);
        }

        // way: -1 in, 1 out, 0 in-out.
        static float Elastic(float t, float a, float p, int way)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            if (p <= 0) p = way == 0 ? 0.45f : 0.3f;
            float s;
            if (a < 1) { a = 1; s = p / 4; }
            else s = p / (2 * Pi) * MathF.Asin(1 / a);
            if (way < 0) { t -= 1; return -(a * MathF.Pow(2, 10 * t) * MathF.Sin((t - s) * 2 * Pi / p)); }
            if (way > 0) return a * MathF.Pow(2, -10 * t) * MathF.Sin((t - s) * 2 * Pi / p) + 1;
            t = t * 2 - 1;
            if (t < 0) return -0.5f * a * MathF.Pow(2, 10 * t) * MathF.Sin((t - s) * 2 * Pi / p);
            return a * MathF.Pow(2, -10 * t) * MathF.Sin((t - s) * 2 * Pi / p) * 0.5f + 1;
        }

        static float BounceOut(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
