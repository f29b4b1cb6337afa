// Stand-in for the HOTween plug-in: creates tweens and moves them all on each frame of the engine stand-in.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        static HOTweenRunner runner;

        public static void Init() { EnsureRunner(); }

        public static Tweener To(object target, float duration, TweenParms parms) { return new Tweener(target, duration, parms, false); }
        public static Tweener To(object target, float duration, string propName, object endValue) { return To(target, duration, propName, endValue, false); }
        public static Tweener To(object target, float duration, string propName, object endValue, bool isRelative)
        {
            return To(target, duration, new TweenParms().Prop(propName, endValue, isRelative));
        }
        public static Tweener To(object target, float duration, string propName, object endValue, bool isRelative, EaseType easeType, float delay)
        {
            return To(target, duration, new TweenParms().Prop(propName, endValue, isRelative).Ease(easeType).Delay(delay));
        }

        /// <summary>A tween from the given value back to the member's value now.</summary>
        public static Tweener From(object target, float duration, TweenParms parms) { return new Tweener(target, duration, parms, true); }
        public static Tweener From(object target, float duration, string propName, object fromValue) { return From(target, duration, propName, fromValue, false); }
        public static Tweener From(object target, float duration, string propName, object fromValue, bool isRelative)
        {
            return From(target, duration, new TweenParms().Prop(propName, fromValue, isRelative));
        }
        public static Tweener From(object target, float duration, string propName, object fromValue, bool isRelative, EaseType easeType, float delay)
        {
            return From(target, duration, new TweenParms().Prop(propName, fromValue, isRelative).Ease(easeType).Delay(delay));
        }

        /// <summary>A From tween with an elastic ease of the given amplitude and period.</summary>
        public static Tweener Shake(object target, float duration, string propName, object fromValue, float amplitude, float period)
        {
            return Shake(target, duration, propName, fromValue, false, amplitude, period);
        }
        public static Tweener Shake(object target, float duration, string propName, object fromValue, bool isRelative, float amplitude, float period)
        {
            return From(target, duration, new TweenParms().Prop(propName, fromValue, isRelative).Ease(EaseType.EaseOutElastic, amplitude, period));
        }

        /// <summary>Kills every tween; returns how many were alive.</summary>
        public static int Kill()
        {
            int n = 0;
            foreach (ABSTweenComponent c in tweens)
            {
                if (!c.killed) n++;
                c.killed = true;
            }
            tweens.Clear();
            return n;
        }

        /// <summary>Kills the tweens of a target (those inside sequences too), or the given tween itself.</summary>
        public static int Kill(object target)
        {
            if (target is ABSTweenComponent tween)
            {
                if (tween.killed) return 0;
                tween.Kill();
                return 1;
            }
            int n = 0;
            foreach (ABSTweenComponent c in tweens)
            {
                if (c is Tweener t && !t.killed && t.Tweens(target))
                {
                    t.killed = true;
                    n++;
                }
                else if (c is Sequence s) n += s.KillTweensOf(target);
            }
            return n;
        }

        /// <summary>Completes the tweens of a target; returns how many.</summary>
        public static int Complete(object target)
        {
            int n = 0;
            foreach (ABSTweenComponent c in tweens.ToArray())
            {
                if (c is Tweener t && !t.killed && t.Tweens(target))
                {
                    t.Complete();
                    n++;
                }
            }
            return n;
        }

        internal static void Add(ABSTweenComponent c)
        {
            EnsureRunner();
            tweens.Add(c);
        }

        internal static void Remove(ABSTweenComponent c) { tweens.Remove(c); }

        /// <summary>One frame: every live tween moves on by deltaTime.</summary>
        internal static void Update(float deltaTime)
        {
            // Every tween moves by the one deltaTime passed in, and no tween has its own update
            // type. HOTween itself can run each tween in Update, LateUpdate, FixedUpdate or on
            // time that ignores the time scale, as its parms choose.
            foreach (ABSTweenComponent c in tweens.ToArray())
            {
                if (c is Tweener t && t.TargetDestroyed) c.killed = true;
                try { c.Advance(deltaTime); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.killed = true;
                }
                if (c.isComplete && c.autoKillOnComplete) c.killed = true;
            }
            tweens.RemoveAll(c => c.killed);
        }

        static void EnsureRunner()
        {
            if (runner != null) return;
            GameObject go = new GameObject("HOTween");
            go.hideFlags = HideFlags.HideInHierarchy;
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<HOTweenRunner>();
        }
    }
}
