// Stand-in for the HOTween plug-in: tweens and callbacks laid out in time and played as one (created paused).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        sealed class Item
        {
            internal float time;                           // where it starts in the sequence
            internal ABSTweenComponent tween;
            internal TweenDelegate.TweenCallback callback;
            internal float position = -1;                  // the tween's own time last shown; -1 not yet
        }

        readonly List<Item> items = new List<Item>();
        float lastPosition = -1;                           // -1: nothing shown yet, so callbacks at 0 are due

        public Sequence() : this(null) { }

        public Sequence(SequenceParms parms)
        {
            if (parms != null)
            {
                loops = parms.loops;
                loopType = parms.loopType;
            }
            Pause();
            HOTween.Add(this);
        }

        /// <summary>Adds a tween at the end; the sequence drives it from now on.</summary>
        public void Append(ABSTweenComponent tween)
        {
            HOTween.Remove(tween);
            items.Add(new Item { time = duration, tween = tween });
            duration += tween.FullDuration;
        }

        public void AppendCallback(TweenDelegate.TweenCallback callback)
        {
            items.Add(new Item { time = duration, callback = callback });
        }

        public void AppendInterval(float interval) { duration += interval; }

        internal override bool Tweens(object target)
        {
            foreach (Item item in items)
                if (item.tween != null && !item.tween.killed && item.tween.Tweens(target)) return true;
            return false;
        }

        /// <summary>Kills the sequence's tweens of the target; returns how many.</summary>
        internal int KillTweensOf(object target)
        {
            int n = 0;
            foreach (Item item in items)
            {
                if (item.tween is Tweener t && !t.killed && t.Tweens(target))
                {
                    t.killed = true;
                    n++;
                }
            }
            return n;
        }

        internal override void Startup() { }

        // Forward: the items reached are moved in time order and the callbacks passed are fired.
        // Backward (a yoyo loop, a restart, Rewind): the tweens shown are moved back, latest first.
        internal override void Render(float position)
        {
            float previous = lastPosition;
            if (position == previous) return;
            lastPosition = position;
            if (position > previous)
            {
                for (int i = 0; i < items.Count && !killed; i++)
                {
                    Item item = items[i];
                    if (item.time > position) break;
                    if (item.callback != null)
                    {
                        if (item.time > previous) Call(item.callback);
                    }
                    else Move(item, position);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                    if (items[i].tween != null && items[i].position >= 0) Move(items[i], position);
                if (position <= 0) lastPosition = -1;
            }
        }

        static void Move(Item item, float position)
        {
            float local = position - item.time;
            float full = item.tween.FullDuration;
            local = local < 0 ? 0 : local > full ? full : local;
            if (local == item.position || item.tween.killed) return;
            item.position = local;
            item.tween.GoTo(local);
        }
    }
}
