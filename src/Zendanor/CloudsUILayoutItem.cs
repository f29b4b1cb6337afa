/*
 * Base behaviour for an element in the cloud row. It animates its first child, not itself, with an
 * endless bob and sway that start paused and run only while isFloating is true. DelayFloating
 * switches floating on after a delay, and subclasses hook OnAwake, Hide and Reset.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zendanor.Core;

namespace Zendanor
{
    public class CloudsUILayoutItem : MonoBehaviour
    {
        public const float ANIMATION_TIME = 0.7f;
        public const float ANIMATION_TIME_HIGHLIGHT = 0.35f;
        public const float ANIMATION_TIME_SCALE_DOWN = 0.45f;

        private float originalRotation = -5f;
        private float floatingPeriod = 3f;
        protected Transform mTransform;

        private Tweener floatingAnim1;
        private Tweener floatingAnim2;

        [SerializeField]
        private bool _isFloating = false;

        protected virtual void OnAwake()
        {
            
        }

        /// <summary>
        /// mTransform is set before OnAwake so subclasses can use it. StartCoroutine runs
        /// AnimateIdle up to its first yield at once, so both tweens exist before
        /// PauseIdleAnimation pauses them.
        /// </summary>
        void Awake()
        {
            mTransform = transform.GetChild(0);

            OnAwake();
            StartCoroutine("AnimateIdle");

            PauseIdleAnimation();
        }

        /// <summary>
        /// Grows to 1.6 over 0.35 s, plays the pop sound, then shrinks to zero over 0.45 s, 0.8 s
        /// in all.
        /// </summary>
        public virtual void AnimateHighlightAndDestroy()
        {
            Sequence seq = new Sequence();
            seq.Append(HOTween.To(mTransform, ANIMATION_TIME_HIGHLIGHT, "localScale",
                                    Vector3.one * 1.6f, false, EaseType.EaseInOutQuad, 0));
            seq.AppendCallback(delegate() {
                MainGameFacade.Instance.MainGameController.MusicManager.PlayCloudPop();
            });
            seq.Append(HOTween.To(mTransform, ANIMATION_TIME_SCALE_DOWN, "localScale",
                                    Vector3.zero, false, EaseType.EaseInOutQuad, 0));

            seq.Play();
        }

        public virtual void Hide()
        {
        }

        /// <summary>
        /// Restores scale one and zeroes z while keeping x and y.
        /// </summary>
        public virtual void Reset()
        {
            mTransform.localScale = Vector3.one;
            mTransform.localPosition = mTransform.localPosition - Vector3.forward * mTransform.localPosition.z;
        }

        public void DelayFloating(float delay)
        {
            // Started by name so the isFloating setter can cancel a pending start.
            StartCoroutine("DelayFloatingCoroutine", delay);
        }

        private IEnumerator DelayFloatingCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);

            isFloating = true;
        }

        /// <summary>
        /// y is zeroed, then bobs between 0 and 15 over 3 s each way. Rotation swings between -5
        /// and +5 degrees, delayed by 3 / 2.5 = 1.2 s so the sway is out of phase with the bob.
        /// </summary>
        private IEnumerator AnimateIdle()
        {
            mTransform.localPosition -= Vector3.up * mTransform.localPosition.y;

            TweenParms tp = new TweenParms();
            tp.Prop("localPosition", new PlugVector3Y(15f));
            tp.Loops(-1, LoopType.Yoyo);
            tp.Ease(EaseType.EaseInOutSine);
            floatingAnim1 = HOTween.To(mTransform, floatingPeriod, tp);

            mTransform.localRotation = Quaternion.Euler(0, 0, originalRotation);

            tp = new TweenParms();
            tp.Prop("localRotation", Quaternion.Euler(0, 0, -originalRotation));
            tp.Loops(-1, LoopType.Yoyo);
            tp.Ease(EaseType.EaseInOutSine);
            tp.Delay(floatingPeriod / 2.5f);
            floatingAnim2 = HOTween.To(mTransform, floatingPeriod, tp);


            yield return 0;
        }

        /// <summary>
        /// A change cancels any pending DelayFloating, so an explicit value wins over a scheduled
        /// start.
        /// </summary>
        public bool isFloating
        {
            get { return _isFloating; }
            set
            {
                if (_isFloating == value) return;

                StopCoroutine("DelayFloatingCoroutine");

                _isFloating = value;
                PauseIdleAnimation(!_isFloating);
            }
        }

        protected void PauseIdleAnimation(bool pause = true)
        {
            if (pause)
            {
                floatingAnim1.Pause();
                floatingAnim2.Pause();
            }
            else
            {
                floatingAnim1.Play();
                floatingAnim2.Play();
            }
        }
    }
}
