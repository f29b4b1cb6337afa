/*
 * Wraps AppLovin interstitials as an IAds source. Initialize starts the SDK, registers this game
 * object by name as the listener for SDK events, and preloads one interstitial. IsReadyToShowVideo
 * reports whether a preload exists and requests another when none does. SDK events arrive in
 * onAppLovinEventReceived, which toggles sound through AdsManager, and when the interstitial is
 * hidden it gives the saved callback Finished and preloads the next one.
 */
using Zendanor.Debugging;
using System;
using UnityEngine;

namespace CytaVan.Core.Ads
{
    public class AppLovinAds : MonoBehaviour, IAds
    {
        private Action<AdsShowResult> _callBack;
        private bool _isInterstitionalLoaded;

        public void Initialize()
        {
            AppLovin.InitializeSdk();
            // The listener is registered by game object name, and onAppLovinEventReceived on this
            // component is the method that receives the event strings.
            AppLovin.SetUnityAdListener(gameObject.name);
            AppLovin.PreloadInterstitial();
        }

        public void ShowAds(Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            // Only the latest callback is kept; it is invoked later from the "HIDDENINTER" event,
            // not from this method.
            _callBack = callback;
            AppLovin.ShowInterstitial();
        }


        public bool IsReadyToShowVideo(RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            // Returns the state from before any preload request, so a check that finds nothing
            // returns false and starts loading, and a later check may return true once loading
            // completes.
            bool hasPreloadedInterstitial = AppLovin.HasPreloadedInterstitial();
            if (!hasPreloadedInterstitial)
                AppLovin.PreloadInterstitial();
            return hasPreloadedInterstitial;
        }

        public bool IsReadyToShowPicture(RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            return false;
        }

        public void onAppLovinEventReceived(string _event)
        {
            MonoLog.LogWarning(MonoLog.Channel.Ads, "AppLovinAds onAppLovinEventReceived " + _event);

            switch (_event)
            {
                case "LOADED":
                    _isInterstitionalLoaded = true;
                    break;
                case "LOADFAILED":
                    _isInterstitionalLoaded = false;
                    break;
                case "DISPLAYED":
                    break;
                case "HIDDEN":
                    break;
                case "CLICKED":
                    break;
                case "VIDEOBEGAN":
                    // Sound is turned off when a video begins and back on when it stops or when an
                    // interstitial is hidden.
                    AdsManager.Instance.DisableAllSounds(true);
                    _isInterstitionalLoaded = false;
                    break;
                case "VIDEOSTOPPED":
                    AdsManager.Instance.DisableAllSounds(false);
                    _isInterstitionalLoaded = false;
                    break;
                case "REWARDAPPROVED":
                    break;
                case "REWARDOVERQUOTA":
                    break;
                case "REWARDREJECTED":
                    break;
                case "REWARDTIMEOUT":
                    break;
                case "LOADEDINTER": // Used when this is an interstitial ad. Optional.
                    break;
                case "DISPLAYEDINTER":
                    break;
                // This is the only event that delivers a result: it always reports Finished, then
                // preloads the next interstitial for the following request.
                case "HIDDENINTER":
                    AdsManager.Instance.DisableAllSounds(false);
                    if (_callBack != null)
                    {
                        _callBack(AdsShowResult.Finished);
                    }
                    AppLovin.PreloadInterstitial();
                    break;
            }
        }
    }
}
