/*
 * Adapts the Vungle SDK to IAds. Initialize starts the SDK with per-platform app ids and attaches
 * the event handlers, which OnDisable detaches and OnEnable attaches again. ShowAds stores the
 * callback and plays an ad, and readiness is whatever the SDK reports. The viewed event decides
 * the result by comparing watched time with ad length. The start and end events mute and unmute
 * game sound.
 */
using Zendanor.Debugging;
using UnityEngine;

namespace CytaVan.Core.Ads
{
    public class VungleAds : MonoBehaviour, IAds {
        private const string ANDROID_APP_ID = "YOUR_VUNGLE_ANDROID_APP_ID";
        private const string IOS_APP_ID = "YOUR_VUNGLE_IOS_APP_ID";
        
        /// <summary>
        /// Replaced on every ShowAds call and never cleared, so the viewed event always answers the
        /// most recent caller.
        /// </summary>
        private System.Action<AdsShowResult> _callBack;
        
        private bool _isInterstitionalLoaded = false;

        private bool _isSubscribed = false;

        private void OnEnable() {
            if (_isSubscribed) {
                Subscribe();
            }
        }

        private void OnDisable() {
            Vungle.onAdStartedEvent -= OnAdStartedEvent;
		    Vungle.onAdEndedEvent -= OnAdEndedEvent;
		    Vungle.onAdViewedEvent -= OnAdViewedEvent;
		    Vungle.onCachedAdAvailableEvent -= OnCachedAdAvailableEvent;
        }

        public void Initialize() {
            MonoLog.LogWarning (MonoLog.Channel.Ads, "VungleAds::Initialize Start");

            // Handlers are attached after init here, and again by OnEnable after a disable;
            // calling Initialize twice attaches each handler twice.
            Vungle.init (ANDROID_APP_ID, IOS_APP_ID);
            Subscribe();

            MonoLog.LogWarning (MonoLog.Channel.Ads, "VungleAds::Initialize End");
        }

        private void Subscribe() {
            _isSubscribed = true;
		    Vungle.onAdStartedEvent += OnAdStartedEvent;
		    Vungle.onAdEndedEvent += OnAdEndedEvent;
		    
		    Vungle.onAdViewedEvent += OnAdViewedEvent;
		    Vungle.onCachedAdAvailableEvent += OnCachedAdAvailableEvent;
        }
        
        public void ShowAds(System.Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default) {
            _callBack = callback;
            Vungle.playAd(false, string.Empty, 6);
        }
        
        public bool IsReadyToShowVideo(RewardForAdsSee reward = RewardForAdsSee.Default) {
            return Vungle.isAdvertAvailable();
        }

        public bool IsReadyToShowPicture(RewardForAdsSee reward = RewardForAdsSee.Default) {
            return false;
        }

        #region Private
        // Implement Vungle Events
	    private void OnAdStartedEvent()
	    {
		    MonoLog.LogWarning (MonoLog.Channel.Ads, "VungleAds::OnAdStartedEvent");
		    MonoSingleton<AdsManager>.Instance.DisableAllSounds(true);
	    }
	    private void OnAdEndedEvent()
	    {
		    MonoLog.LogWarning (MonoLog.Channel.Ads, "VungleAds::OnAdEndedEvent");
		    MonoSingleton<AdsManager>.Instance.DisableAllSounds(false);
	    }
	    /// <summary>
	    /// Finished only when watched &gt;= length. For example, 29.5 of 30 seconds gives Failed,
	    /// while 30 of 30 gives Finished.
	    /// </summary>
	    private void OnAdViewedEvent(double watched, double length)
	    {
		    MonoLog.LogWarning (MonoLog.Channel.Ads, "VungleAds::OnAdViewedEvent  watched: " + watched + ", length: " + length);
		    // Sound is unmuted here as well as in OnAdEndedEvent, so it comes back whichever of
		    // the two events arrives.
		    MonoSingleton<AdsManager>.Instance.DisableAllSounds(false);
		    if (_callBack != null) {
			    _callBack.Invoke(watched >= length ? AdsShowResult.Finished : AdsShowResult.Failed);
		    }
	    }
	    private void OnCachedAdAvailableEvent()
	    {
		    MonoLog.LogWarning (MonoLog.Channel.Ads, "VungleAds::OnCachedAdAvailableEvent");
		    
	    }
        #endregion
    }
}
