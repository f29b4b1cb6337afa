/*
 * Runs a reward chest popup as a small state machine held in `state`. OnStart hides the opened
 * award, hooks the gain button, starts the looping intro tweens and sets the award icon from the
 * `AwardContainer` passed in args. The first tap (OnAnyTap in CLOSED) stops the intro and opens
 * the chest, and the state becomes OPEN. A tap or the gain button in OPEN moves to WAIT_GAIN and
 * requests a video ad. A finished ad flies the award away, grants it and closes the popup; a
 * failed or skipped ad returns to OPEN. Taps in any other state start a 3-second coroutine that
 * falls back to OPEN, and the coroutine is cancelled when an ad result arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Award;
using Zendanor.UICommon;
using Zendanor.Data;
using Holoville.HOTween;


namespace Zendanor
{
    public class BonusPopupController : PopUpController
    {
        [SerializeField] 
        private GameObject ClosedAward;
        [SerializeField]
        private GameObject OpenedAward; // not animated
        [SerializeField]
        private GameObject OpenedAwardAnimated; // also parent for award icon creation
        [SerializeField]
        private Transform AwardAnimateLeavePosition;
        [SerializeField]
        private GUIButtonViewHolder GainButton;
        [SerializeField]
        private Transform chest;
        [SerializeField]
        private tk2dTextMesh OpenText;

        // Award 
        [SerializeField]
        private AwardIconHolder AwardIcon;

        /// <summary>
        /// Never assigned in OnStart, so it begins as CLOSED, the enum's first member and the
        /// field's default value.
        /// </summary>
        private BonusScreenState state;
        private enum BonusScreenState
        {
            CLOSED,
            OPEN,
            WAIT_GAIN,
            ANIMATE_GAIN,
            GAINED
        }

        /// <summary>
        /// Set from the OnStart args and handed to AwardContainer.OnGainAward only after the ad has
        /// finished and the fly-away tween is done.
        /// </summary>
        private AwardContainer award;

        // first animations
        private Sequence OpenTextAlphaAnimation;
        private Tweener SpinChestAnimation;

        // start
        protected override void OnStart(object args)
        {
            base.OnStart(args);

            OpenedAward.SetActive(false);
            GainButton.OnClick += GainBonusClick;
            // The intro tweens start before `args` is cast, so they are already running even if
            // the cast below throws.
            FirstAnimation();

            award = (AwardContainer)args;
            SetAward(award);
        }

        public void OnAnyTap()
        {
            // The same tap does different work in each state, which is why the state has to be set
            // before any tween finishes (see AnimateOpenChest).
            switch(state)
            {
                case BonusScreenState.CLOSED:
                    StopFirstAnimation();
                    AnimateOpenChest();
                    break;
                case BonusScreenState.OPEN:
                    Debug.Log("BonusPopupController click, state = " + state);
                    GainBonusClick();
                    break;
                default:
                    Debug.Log("BonusPopupController click failed, state = " + state);
                    // Reached in WAIT_GAIN, ANIMATE_GAIN or GAINED. After 3 seconds the coroutine
                    // forces OPEN so the chest can be tapped again if no ad result ever comes
                    // back. It is started by name so that StopCoroutine("ResetStateOnNoAds") in
                    // OnAdsShowResult can cancel it.
                    StartCoroutine("ResetStateOnNoAds");
                    break;
            }
        }

        // set award icon
        private void SetAward(AwardContainer award)
        {
            Debug.Log("BonusPopupController :: SetAward " + award.ToString());
            AwardContainer.SetIconWithAward(award, AwardIcon);
        }

        // gain bonus main - wait for YaP Ads result
        private void GainBonusClick()
        {
            // Only OPEN may request an ad. The state moves to WAIT_GAIN before ShowAds, so
            // repeated taps while the ad loads are logged and ignored instead of asking for a
            // second ad.
            if (state == BonusScreenState.OPEN)
            {
                state = BonusScreenState.WAIT_GAIN;
                ShowAds();
            }
            else
            {
                Debug.Log("BonusPopupController click failed, state = " + state);
            }
        }

        // gain bonus to data - award container gain action
        private void ProcessBonusGain()
        {
            if (award != null)
            {
                AwardContainer.OnGainAward(award);
            }
            Debug.Log("BonusPopupController :: ProcessBonusGain " + award.ToString());
            state = BonusScreenState.GAINED;
            
            OnClose();
        }

        // No Ads Click 
        public void OnExitClick()
        {
            // Leaves without showing an ad; the event strings are sent exactly as written,
            // trailing spaces included.
            StatisticsManager.Instance.OnEvent("skip_award ", "SHOW_ADS ", Scenes.GetPrettySceneName());
            OnClose();
        }


        //  YaP Ads
        private void ShowAds()
        {
            // The result comes back asynchronously through OnAdsShowResult; until then the state
            // stays WAIT_GAIN.
            CytaVan.Core.GameUtils.ShowAds(OnAdsShowResult, RewardForAdsSee.Prize);
        }

        private void OnAdsShowResult(AdsShowResult result)
        {
            switch (result)
            {
                case AdsShowResult.Finished:
                    // The state is set before the tween starts, so taps during the 0.7 s fly-away
                    // fall into OnAnyTap's default branch.
                    state = BonusScreenState.ANIMATE_GAIN;
                    GainBonusAnimation();

                    // Any exception from the clap sound or the statistics call is swallowed, so
                    // the StopCoroutine after the switch still runs and the gain is not
                    // interrupted.
                    try
                    {
                        InsideDataController.Instance.GUICommon.MusicManager.PlayOnClap();
                        StatisticsManager.Instance.OnEvent("add_award", "SHOW_ADS", Scenes.GetPrettySceneName());
                    }
                    catch { }
                    break;
                case AdsShowResult.Failed:
                case AdsShowResult.Skipped:
                default:
                    Debug.Log("BonusPopupController :: ShowAds failed");
                    // Back to OPEN so the player can try the ad again. The award is not granted.
                    state = BonusScreenState.OPEN;
                    break;
            }

            // Cancels a pending fallback so it can't overwrite the new state 3 seconds later, for
            // example turning ANIMATE_GAIN back into OPEN mid-animation.
            StopCoroutine("ResetStateOnNoAds");
        }

        // call this on click yap if YaP problem
        IEnumerator ResetStateOnNoAds()
        {
            yield return new WaitForSeconds(3f);
            state = BonusScreenState.OPEN;
            StopCoroutine("ResetStateOnNoAds");
        }

       
        /// <summary>
        /// Exposes the label's alpha as a float property so HOTween can tween it by the string name
        /// "OpenTextAlpha"; the setter copies the color, changes only alpha and writes it back.
        /// </summary>
        public float OpenTextAlpha
        {
            set
            {
                var newColor = OpenText.color;
                newColor.a = value;
                OpenText.color = newColor;
            }

            get
            {
                return OpenText.color.a;
            }
        }


        //************
        // ANIMATIONS
        //************

        private void FirstAnimation()
        {
            // Text Open title alpha animation
            OpenTextAlphaAnimation = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
            OpenTextAlphaAnimation.AppendInterval(0.3f);
            OpenTextAlphaAnimation.Append(HOTween.To(this, 0.2f, "OpenTextAlpha", 0f, false, EaseType.EaseOutSine, 0f));
            OpenTextAlphaAnimation.AppendInterval(0.2f);
            OpenTextAlphaAnimation.Play();

            // chest rotate
            SpinChestAnimation = HOTween.To(chest.GetChild(0), 2f,
                new TweenParms().Prop("localRotation", new Vector3(0f, 0f, 360f), true).Loops(-1).Ease(EaseType.Linear));
        }
        private void StopFirstAnimation()
        {
            // Both loops never end on their own, so they must be killed here, or they keep writing
            // rotation and alpha after the chest opens.
            OpenTextAlphaAnimation.Kill();
            SpinChestAnimation.Kill();
            OpenText.gameObject.SetActive(false);
        }

        private void GainBonusAnimation()
        {
            // If any animated part is missing, the award is granted at once with no fly-away.
            if (OpenedAwardAnimated != null && OpenedAwardAnimated.transform != null && AwardAnimateLeavePosition != null)
            {
                // Over 0.7 s the award shrinks to 0.2 scale and moves to the leave position's
                // local coordinates; ProcessBonusGain runs only when the tween completes.
                var tp = new TweenParms()
                            .Prop("localScale", new Vector3(.2f, .2f, .2f))
                            .Prop("localPosition", AwardAnimateLeavePosition.localPosition)
                            .Ease(EaseType.EaseInCirc);
                HOTween.To(OpenedAwardAnimated.transform, 0.7f, tp)
                    .ApplyCallback(CallbackType.OnComplete,
                        () =>
                        {
                            ProcessBonusGain();
                        });
            }
            else
            {
                ProcessBonusGain();
            }
        }

        // open chest
        private void AnimateOpenChest()
        {
            // Keeps the scale set up in the scene, zeroes it, then tweens back to it over 1 s, so
            // the award grows from nothing while the chest shrinks to zero over the same second.
            var newScale = OpenedAwardAnimated.transform.localScale;
            OpenedAwardAnimated.transform.localScale = Vector3.zero;
            OpenedAward.SetActive(true);

            CommonGUIUtils.PulseTransformIfInternet(GainButton.transform);
            HOTween.To(OpenedAwardAnimated.transform, 1f, "localScale", newScale);
            HOTween.To(chest, 1f, "localScale", Vector3.zero)
                .ApplyCallback(CallbackType.OnComplete,
                    () =>
                    {
                        ClosedAward.SetActive(false);
                    });

            // OPEN is set right away, not in the tween callback, so a tap during the 1 s opening
            // already reaches GainBonusClick.
            state = BonusScreenState.OPEN;
        }
    }
}
