// Stand-in for the HOTween plug-in: the clock shared by Tweener and Sequence (delay, loops, play state, callbacks).
using System;
using System.Collections;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public abstract class ABSTweenComponent
    {
        internal float duration;       // one loop, in seconds
        internal float delay;
        internal LoopType loopType = LoopType.Restart;
        internal float elapsed;        // time played so far, the delay included
        internal bool started;         // start values taken
        internal bool killed;
        bool complete;
        bool paused;
        int lastLoop;
        int stepsDone;
        readonly TweenDelegate.TweenCallback[] callbacks = new TweenDelegate.TweenCallback[3];  // by CallbackType

        /// <summary>The number of loops; -1 loops for ever.</summary>
        public int loops { get; set; } = 1;
        /// <summary>When set (the default), the tween is dropped once complete and can't be played again.</summary>
        public bool autoKillOnComplete { get; set; } = true;
        public bool isComplete { get { return complete; } }
        public bool isPaused { get { return paused; } }

        public void Play() { paused = false; }
        public void Pause() { paused = true; }
        public void Kill() { killed = true; }

        /// <summary>Jumps to the end and fires OnComplete; a tween that loops for ever is left as it is.</summary>
        public void Complete()
        {
            if (killed || loops < 0) return;
            GoTo(FullDuration);
            if (autoKillOnComplete) killed = true;
        }

        /// <summary>Goes back to the start values and pauses.</summary>
        public void Rewind()
        {
            if (killed) return;
            paused = true;
            if (started) GoTo(0);
        }

        public void ApplyCallback(CallbackType callbackType, TweenDelegate.TweenCallback callback)
        {
            callbacks[(int)callbackType] = callback;
        }

        /// <summary>True while this plays (not paused, complete or killed) a tween of the target.</summary>
        public bool IsTweening(object target)
        {
            return !killed && !complete && !paused && Tweens(target);
        }

        /// <summary>A coroutine that ends when the tween completes (or is killed).</summary>
        public IEnumerator WaitForCompletion()
        {
            while (!complete && !killed) yield return null;
        }

        internal float FullDuration { get { return delay + duration * Math.Max(loops, 1); } }

        /// <summary>True if this tweens the target (for a sequence: one of its live tweens does).</summary>
        internal abstract bool Tweens(object target);

        /// <summary>Takes the start values, on the first frame after the delay.</summary>
        internal abstract void Startup();

        /// <summary>Shows the state at a position inside one loop (0..duration).</summary>
        internal abstract void Render(float position);

        internal void Advance(float deltaTime)
        {
            if (!paused && !complete && !killed) GoTo(elapsed + deltaTime);
        }

        /// <summary>Moves to a time (the delay included) and fires the callbacks that fall due.</summary>
        internal void GoTo(float time)
        {
            elapsed = time;
            bool wasComplete = complete;
            if (time < delay)
            {
                if (started) Render(0);
                lastLoop = stepsDone = 0;
                complete = false;
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float t = time - delay;
            bool yoyo = loopType == LoopType.Yoyo;
            bool done;
            int loop, steps;
            float local;
            if (duration <= 0)
            {
                done = true;
                steps = Math.Max(loops, 1);
                loop = 0;
                local = duration;
            }
            else
            {
                done = loops >= 0 && t >= duration * loops;
                steps = done ? loops : (int)(t / duration);
                loop = done ? loops - 1 : steps;
                local = done ? duration : t - loop * duration;
            }
            if (loop > lastLoop)
            {
                // Close the loop left behind, then go to where the new one begins.
                Render(yoyo && lastLoop % 2 == 1 ? 0 : duration);
                Render(yoyo && loop % 2 == 1 ? duration : 0);
            }
            lastLoop = loop;
            Render(yoyo && loop % 2 == 1 ? duration - local : local);
            if (killed) return;
            complete = done;
            for (; stepsDone < steps; stepsDone++) Fire(CallbackType.OnStepComplete);
            stepsDone = steps;
            Fire(CallbackType.OnUpdate);
            if (done && !wasComplete) Fire(CallbackType.OnComplete);
        }

        void Fire(CallbackType callbackType)
        {
            if (!killed) Call(callbacks[(int)callbackType]);
        }

        /// <summary>Runs a callback; what it throws is logged and the tweens go on.</summary>
        internal static void Call(TweenDelegate.TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
