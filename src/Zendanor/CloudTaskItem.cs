/*
 * Drives one task bubble. SetTask maps a GameTask's state onto a visual state: a faded bubble for
 * a pending task, an enlarged and pulsing one for the current task, and a bubble with the done
 * mark for a finished task. The state setter starts the idle pulse coroutine when the bubble
 * enters SELECTED and stops it when it leaves. Tapping a SELECTED bubble passes the task's
 * condition to the map controller. After the controller has bound the tasks, it calls
 * AnimateDisactivate on the bubble before the current one; that bubble is marked processed only
 * when its celebration sequence ends.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using CytaVan.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zendanor
{
    public class CloudTaskItem : CloudsUILayoutItem
    {
        [SerializeField]
        private tk2dSprite bgCloud;
        [SerializeField]
        private DollMapBadge badgeIcon;
        [SerializeField]
        private tk2dSprite doneSprite;
        [SerializeField]
        private Transform content;

        private GameTask taskData;
        private CloudItemState _state;

        /// <summary>
        /// The setter does nothing when the value is unchanged, so assigning SELECTED again never
        /// starts a second AnimateActiveIdle. Any other value runs StopActiveIdle, which also snaps
        /// scale back to one.
        /// </summary>
        public CloudItemState state
        {
            get { return _state; }
            private set
            {
                if (_state == value) return;

                _state = value;

                if (_state == CloudItemState.SELECTED)
                {
                    // The coroutine is started by name so that StopCoroutine("AnimateActiveIdle")
                    // in StopActiveIdle can stop it.
                    StartCoroutine("AnimateActiveIdle");
                }
                else
                {
                    StopActiveIdle();
                }
            }
        }

        [SerializeField]
        private bool isLocked = false;
        /// <summary>
        /// Locking disables the collider, so OnMouseDown gets no taps. The null check only matters
        /// before OnAwake has cached the collider.
        /// </summary>
        private bool IsLocked
        {
            get { return isLocked; }
            set
            {
                isLocked = value;

                if (mCollider != null)
                {
                    mCollider.enabled = !isLocked;
                }
            }
        }

        private Collider mCollider;

        /// <summary>
        /// The base Awake has already set mTransform to the first child before calling this. Reset
        /// then leaves the bubble unlocked, with no task, in EMPTY.
        /// </summary>
        protected override void OnAwake()
        {
            mCollider = collider;
            
            Reset();
        }

        public void SetTask(GameTask task, bool active)
        {
            // Kills a scale-up tween left from an earlier binding so it can't keep changing scale
            // after the new state is applied.
            if (tweenerAnimateActive != null && tweenerAnimateActive.IsTweening(mTransform))
            {
                tweenerAnimateActive.Kill();
            }

            taskData = task;

            SetBadge();
            // NOT_COMPLITED becomes either the selected bubble that grows to 1.3 or a faded one.
            // COMPLITE_AND_NOT_PROCESSED is shown selected at 1.3 with no tween, with the done
            // mark hidden so AnimateDisactivate can pop it in. COMPLITE_AND_PROCESSED shows the
            // mark at full opacity.
            switch (task.State)
            {
                case GameTaskState.NOT_COMPLITED:
                    if (active)
                    {
                        SetActiveSelected(true);
                    }
                    else
                    {
                        SetIncomplete();
                    }

                    HideDoneSprite(true);
                    break;
                case GameTaskState.COMPLITE_AND_NOT_PROCESSED:
                    SetActiveSelected(false);
                    HideDoneSprite(true);
                    break;
                case GameTaskState.COMPLITE_AND_PROCESSED:
                    HideDoneSprite(false);
                    MakeTransparent(false);
                    state = CloudItemState.DONE;
                    break;
                default:
                    state = CloudItemState.EMPTY;
                    break;
            }
        }

        public override void Reset()
        {
                // Stops the pulse before base.Reset so that completing its tweens can't change
                // scale after the base resets scale and z.
                StopActiveIdle();
                base.Reset();
                IsLocked = false;
                taskData = null;
                state = CloudItemState.EMPTY;
        }

        /// <summary>
        /// Each call pulls the bubble one unit toward negative z so it draws over its neighbours.
        /// This adds up over repeated calls until Reset or AnimateDisactivate zeroes z.
        /// </summary>
        public void SetActiveSelected(bool animate = true, bool fast = false)
        {
            MakeTransparent(false);

            mTransform.localPosition -= Vector3.forward;

            if (animate)
            {
                AnimateActive(fast);
            }
            else
            {
                // 1.3 is the same selected size that AnimateActive and HighlightActive use.
                mTransform.localScale = CommonGUIUtils.ScaleVector3(1.3f);
            }

			state = CloudItemState.SELECTED;
        }

        public void SetLocked(bool locked = true)
        {
            IsLocked = locked;
        }

        private void SetIncomplete()
        {
            MakeTransparent(true);

            state = CloudItemState.UNDONE;
        }

        /// <summary>
        /// Covers every tk2d sprite under the bubble, including the badge and the done mark; 0.5
        /// alpha marks a task not yet reached.
        /// </summary>
        private void MakeTransparent(bool transparent = true)
        {
            float alpha = transparent ? 0.5f : 1f;

            tk2dBaseSprite[] spritesArray = GetComponentsInChildren<tk2dBaseSprite>();
            foreach (tk2dBaseSprite sprite in spritesArray)
            {
                Color color = sprite.color;
                color.a = alpha;
                sprite.color = color;
            }
        }

        private void SetBadge()
        {
            badgeIcon.Show(taskData);
        }

        /// <summary>
        /// Unity calls this for a tap on the collider. Only the SELECTED bubble starts its task,
        /// and locked bubbles never get here because their collider is off.
        /// </summary>
        private void OnMouseDown()
        {
			if (state == CloudItemState.SELECTED)
            {
                Zendanor.Core.MainGameFacade.Instance.MapController.ExecuteActionFromTask(taskData.Condition.keyNameEnum, taskData.Condition.parameters);
            }
        }

        /// <summary>
        /// Hidden through zero scale rather than deactivation, so the pop tween in
        /// AnimateDisactivate can grow the mark from zero.
        /// </summary>
        public void HideDoneSprite(bool hide = true)
        {
            doneSprite.transform.localScale = hide ? CommonGUIUtils.ScaleVector3(0) : CommonGUIUtils.ScaleVector3(1);
        }

        /// <summary>
        /// Only a task that is complete but unprocessed gets the celebration. Scale rises by 0.4
        /// (relative, 1.3 to 1.7) over about 0.23 s, the mark pops in, then scale settles to 1 over
        /// 0.7 s, about 0.93 s in all. Any other task just becomes DONE.
        /// </summary>
        public void AnimateDisactivate()
        {
            if (taskData.State == GameTaskState.COMPLITE_AND_NOT_PROCESSED)
            {
                HideDoneSprite(true);

                Sequence seq = new Sequence();
                seq.Append(HOTween.To(mTransform, ANIMATION_TIME / 3, "localScale", CommonGUIUtils.ScaleVector3(0.4f), true));
                seq.AppendCallback(delegate()
                {
                    // EaseOutBack makes the mark overshoot slightly before settling at scale 1.
                    HOTween.To(doneSprite.transform, ANIMATION_TIME_HIGHLIGHT, "localScale", CommonGUIUtils.ScaleVector3(1f), false, EaseType.EaseOutBack, 0);
                    // Spawned 10 units toward negative z from the mark so the effect sits in front
                    // of it.
                    GameUtils.SpawnEffectInPosition(CloudTasksEffectStorage.Instance.Effect_TaskComplete, doneSprite.transform.position + 10f * Vector3.back, 5f);
                });
                seq.Append(HOTween.To(mTransform, ANIMATION_TIME, "localScale", CommonGUIUtils.ScaleVector3(1f)));
                seq.AppendCallback(delegate()
                {
                    // The task is marked processed only after the animation has played.
                    taskData.SetState(GameTaskState.COMPLITE_AND_PROCESSED);

                    // Subtracts the current z, undoing the forward pull from SetActiveSelected
                    // while keeping x and y.
                    mTransform.localPosition -= Vector3.forward * mTransform.localPosition.z;
                });
                seq.Play();

                // The cheer plays at once, alongside the sequence rather than after it.
                Zendanor.Core.MainGameFacade.Instance.MainGameController.MusicManager.PlayCheers();
            }

            state = CloudItemState.DONE;
        }

        /// <summary>
        /// The tween is kept so SetTask can kill it; fast uses 0.35 s instead of 0.7 s.
        /// </summary>
        private void AnimateActive(bool fast)
        {
            tweenerAnimateActive = HOTween.To(mTransform, fast ? ANIMATION_TIME_HIGHLIGHT : ANIMATION_TIME, "localScale", CommonGUIUtils.ScaleVector3(1.3f));
        }

        /// <summary>
        /// EaseInBack dips slightly outward before the bubble collapses to zero.
        /// </summary>
        public void AnimateDestroy()
        {
            TweenParms tp = new TweenParms();
            tp.Prop("localScale", Vector3.zero);
            tp.Ease(EaseType.EaseInBack);
            HOTween.To(mTransform, ANIMATION_TIME, tp);

            state = CloudItemState.HIDDEN;
        }

        public override void AnimateHighlightAndDestroy()
        {
            base.AnimateHighlightAndDestroy();

            state = CloudItemState.HIDDEN;
        }

        public override void Hide()
        {
            base.Hide();

            state = CloudItemState.HIDDEN;
        }

        private float pulseActivePeriod = 5f;
        /// <summary>
        /// Every 5 s, if MotivationSystem asks for it, the bubble grows by 0.25 and back twice
        /// (four yoyo loops of 0.3 s). Vector3.zero marks origScale as not yet captured, so it is
        /// taken on the first pulse.
        /// </summary>
        private IEnumerator AnimateActiveIdle()
        {
            Vector3 origScale = Vector3.zero;


            while (mTransform != null)
            {
                yield return new WaitForSeconds(pulseActivePeriod);

                if (MotivationSystem.Instance.IsNeedPulseTaskCloud)
                {
                    if (origScale == Vector3.zero) origScale = mTransform.localScale;
                    
                    TweenParms tp = new TweenParms();
                    tp.Prop("localScale", CommonGUIUtils.ScaleVector3(0.25f), true);
                    tp.Loops(4, LoopType.Yoyo);
                    activeIdleTweener = HOTween.To(mTransform, 0.3f, tp);
                    mTransform.localScale = origScale;
                }
            }
        }

        private Tweener tweenerAnimateActive;
        private Tweener activeIdleTweener;
        private Tweener activeHighlightTweener;
        /// <summary>
        /// Runs when the key is tapped and is ignored while a highlight is running. It stops the
        /// idle pulse, then bumps scale from 1.3 to 1.7 and back over 0.8 s. On completion it
        /// restarts the pulse and restores 1.3.
        /// </summary>
        public void HighlightActive()
        {
            if (activeHighlightTweener != null) return;

            StopActiveIdle();

            mTransform.localScale = CommonGUIUtils.ScaleVector3(1.3f);

            TweenParms tp = new TweenParms();
            tp.Prop("localScale", CommonGUIUtils.ScaleVector3(0.4f), true);
            tp.Loops(2, LoopType.Yoyo);
            activeHighlightTweener = HOTween.To(mTransform, 0.4f, tp);
            activeHighlightTweener.ApplyCallback(CallbackType.OnComplete, delegate()
            {
                activeHighlightTweener = null;

                if (state == CloudItemState.SELECTED)
                {
                    StartCoroutine("AnimateActiveIdle");
                }

                mTransform.localScale = CommonGUIUtils.ScaleVector3(1.3f);
            });
        }

        /// <summary>
        /// Complete() jumps each tween to its end before it is dropped. Scale is then forced to one
        /// whatever the tweens left, so callers wanting 1.3 set it afterwards.
        /// </summary>
        private void StopActiveIdle()
        {
            StopCoroutine("AnimateActiveIdle");

            if (activeIdleTweener != null)
            {
                activeIdleTweener.Complete();
                activeIdleTweener = null;
            }

            if (activeHighlightTweener != null)
            {
                activeHighlightTweener.Complete();
                activeHighlightTweener = null;
            }

            mTransform.localScale = Vector3.one;
        }
    }
}
