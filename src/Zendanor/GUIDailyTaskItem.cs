/*
 * Drives one slot on the daily-task panel, made of a background, a task icon and a check mark. The
 * check mark's alpha is exposed as a property so HOTween can fade it by name. Animate plays a
 * staggered scale pulse. When checking, it also fades the mark in, then marks the slot done and
 * runs the caller's callback.
 */
using UnityEngine;
using System;
using CytaVan.Core;
using Holoville.HOTween;

namespace Zendanor
{
    public class GUIDailyTaskItem : MonoBehaviour
    {
        public static float ANIMATION_TIME = 0.2f;
        [SerializeField]
        tk2dSprite icon;
        [SerializeField]
        tk2dSprite checker;
        [SerializeField]
        tk2dSprite back;

        /// <summary>
        /// Index of this slot's task in the panel's full task list, or -1 until the panel loads
        /// tasks.
        /// </summary>
        public int taskListPosition = -1;
        int selectedItemIndex;
        Transform mTransform;

        public tk2dSprite Icon
        {
            get { return icon; }
        }

        public float DailyTaskCheckedAlpha
        {
            get { return checker.color.a; }
            set
            {
                Color c = checker.color;
                c.a = value;
                checker.color = c;
            }
        }

        void Awake()
        {
            mTransform = transform;
        }

        public void SetChecked(bool toCheck)
        {
            checker.gameObject.SetActive(toCheck);
            back.SetSprite("bg_task_done");
        }

        public void Animate(int ind, bool toCheck, Action OnComplete = null)
        {
            Transform t = mTransform;
            // Example: slot index 2 waits 2 × 0.2 + 0.2 = 0.6 s, then grows to 1.4× over 0.2 s and
            // yoyos back, ending at its original scale.
            Vector3 sc = t.localScale * 1.4f;
            TweenParms p = new TweenParms().Prop("localScale", sc);
            p.Delay(ind * ANIMATION_TIME + 0.2f);
            p.Loops(2, LoopType.Yoyo);
            HOTween.To(t, ANIMATION_TIME, p);

            if (toCheck)
            {
                // The fade starts 0.1 s before the pulse and lasts 0.16 s. Its completion is the
                // only point that calls OnComplete.
                var tw = HOTween.To(this, ANIMATION_TIME * 0.8f, new TweenParms().Prop("DailyTaskCheckedAlpha", 1).Delay(ind * ANIMATION_TIME + 0.1f));
                tw.ApplyCallback(CallbackType.OnComplete, delegate()
                {
                    SetChecked(true);
                    if (OnComplete != null)
                        OnComplete();
                });
            }
        }
    }
}
