/*
 * Wraps the Supersonic rewarded-video SDK behind IAds. Initialize puts a SupersonicEvents
 * component on a new GameObject, starts the SDK with the player's id and then subscribes handlers.
 * Those handlers keep _isRVAvailable in step with the SDK's init and offer events. ShowAds stores
 * the caller's callback and starts a video; when the SDK credits the view, that stored callback
 * receives Finished. The open and close events mute and unmute game sound through AdsManager.
 */
using System;
using System.Collections.Generic;
using Zendanor.Debugging;
using UnityEngine;

namespace CytaVan.Core.Ads
{
    public class SuperSonicAds : MonoBehaviour, IAds {

        private const string APP_KEY = "YOUR_SUPERSONIC_APP_KEY";

        /// <summary>
        /// Callback from the latest ShowAds call. Each call replaces the previous one and it is
        /// never cleared, so any later credit event reaches whichever caller asked last.
        /// </summary>
        private System.Action<AdsShowResult> _callBack;
        
        /// <summary>
        /// Set true only by the init-success event and set false by init failure or by
        /// no-more-offers. IsReadyToShowVideo returns this value as it stands.
        /// </summary>
        private bool _isRVAvailable = false;
        
        private string _lastEvent = string.Empty;

        private bool _isSubscribed = false;

        public void Initialize() {
            MonoLog.LogWarning(MonoLog.Channel.Ads, "SuperSonicAds::Initialize Start");

            // The handlers below listen on the static SupersonicEvents delegates, and a
            // SupersonicEvents component is created on its own GameObject before the SDK starts.
            // Each call to Initialize creates another such object.
            GameObject events = new GameObject("SupersonicEvents");
            events.AddComponent<SupersonicEvents>();

            Supersonic.init();
            
            Supersonic.initRewardedVideo(APP_KEY, MonoSingleton<PlayContext>.Instance.PlayerId);

            // Initialize is the first place that subscribes, so events raised before it runs are
            // not seen. Calling it twice attaches every handler twice.
            Subscribe();
            
            MonoLog.LogWarning(MonoLog.Channel.Ads, "SuperSonicAds::Initialize End");
        }
        
        public void ShowAds(System.Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default) {
            // Nothing here checks _isRVAvailable; readiness is reported only through
            // IsReadyToShowVideo.
            _callBack = callback;
            Supersonic.showRewardedVideo();
        }

        
        public bool IsReadyToShowVideo(RewardForAdsSee reward = RewardForAdsSee.Default) {
            return _isRVAvailable;
        }

        /// <summary>
        /// This network never offers picture ads.
        /// </summary>
        public bool IsReadyToShowPicture(RewardForAdsSee reward = RewardForAdsSee.Default) {
            return false;
        }
        
        private void OnEnable() {
            if (_isSubscribed) {
                SupersonicEvents.onRVInitSuccessEvent      -= OnRWDInitSuccessEvent;
                SupersonicEvents.onRVInitFailEvent         -= OnRWDInitFailEvent;
                SupersonicEvents.onRVNoMoreOffersEvent     -= OnRWNoMoreOffers;
                SupersonicEvents.onRVAdCreditedEvent       -= OnRVAdCredited;
                SupersonicEvents.onRVInitSuccessEvent      += OnRWDInitSuccessEvent;
                SupersonicEvents.onRVInitFailEvent         += OnRWDInitFailEvent;
                SupersonicEvents.onRVNoMoreOffersEvent     += OnRWNoMoreOffers;
                SupersonicEvents.onRVAdCreditedEvent       += OnRVAdCredited;
            }
        }

        /// <summary>
        /// Detaches the availability and credit handlers that Subscribe attached.
        /// </summary>
        private void OnDisable() {
            SupersonicEvents.onRVInitSuccessEvent      -= OnRWDInitSuccessEvent;
            SupersonicEvents.onRVInitFailEvent         -= OnRWDInitFailEvent;
            SupersonicEvents.onRVNoMoreOffersEvent     -= OnRWNoMoreOffers;
            SupersonicEvents.onRVAdCreditedEvent       -= OnRVAdCredited;
        }
        
        #region Private

        #region Subscribe to events
        private void Subscribe() {
            _isSubscribed = true;
            SupersonicEvents.onRVInitSuccessEvent      += OnRWDInitSuccessEvent;
            SupersonicEvents.onRVInitFailEvent         += OnRWDInitFailEvent;
            SupersonicEvents.onRVNoMoreOffersEvent     += OnRWNoMoreOffers;
            SupersonicEvents.onRVAdCreditedEvent       += OnRVAdCredited;
            SupersonicEvents.onRVWillOpenEvent         += OnRVOpen; 
            SupersonicEvents.onRVDidCloseEvent         += OnRVClose;
        }
        #endregion

        #region RewardedVideo delegate methods
        void OnRWDInitSuccessEvent(Dictionary<string,object> dict) {
            Debug.LogError("onRWDInitSuccessEvent");
            _isRVAvailable = true;
        }

        private void OnRWDInitFailEvent(string val) {
            Debug.LogError("onRWDInitFailEvent : " + val);
            _isRVAvailable = false;
        }

        private void OnRVOpen() {
            Debug.LogError("onRVOpen");
            MonoSingleton<AdsManager>.Instance.DisableAllSounds(true);

        }
        private void OnRVClose() {
            Debug.LogError("onRVClose");
            MonoSingleton<AdsManager>.Instance.DisableAllSounds(false);
        }
        private void OnRWNoMoreOffers() {
            Debug.LogError("onRWNoMoreOffersEvent");
            _isRVAvailable = false;
        }

        /// <summary>
        /// In the rewarded flow this is the only handler that reports back to the ShowAds caller.
        /// It restores sound and always passes Finished; the credits count is only logged.
        /// </summary>
        private void OnRVAdCredited(int credits) {
            Debug.LogError("onRVAdCreditedEvent " + credits);
            MonoSingleton<AdsManager>.Instance.DisableAllSounds(false);
            if (_callBack != null) {
                _callBack.Invoke(AdsShowResult.Finished);
            }
        }
        #endregion

        #region Interstitial delegate methods
        void OnISInitSuccessEvent() {
            Debug.Log("onISInitSuccessEvent");
            _lastEvent = "onISInitSuccessEvent";
        }

        private void OnISInitFailEvent(string val) {
            Debug.Log("onISInitFailEvent : " + val);
            _lastEvent = "onISInitFailEvent: " + val;
        }

        private void OnISAvailabilityEvent(bool available) {
            Debug.Log("onISAvailabilityEvent: " + available.ToString());
            _lastEvent = "onISAvailabilityEvent: " + available.ToString();
            // Copies the availability flag from the SDK into Supersonic.isInterstitialAvailable.
            Supersonic.isInterstitialAvailable = available;
        }

        private void OnISShowSuccessEvent() {
            Debug.Log("onISShowSuccessEvent");
            _lastEvent = "onISShowSuccessEvent";
            if (_callBack != null) {
                _callBack.Invoke(AdsShowResult.Finished);
            }
        }

        /// <summary>
        /// A failed show passes Failed to the stored callback, while a successful show passes
        /// Finished.
        /// </summary>
        private void OnISShowFailEvent(string val) {
            Debug.Log("onISShowFailEvent: " + val);
            _lastEvent = "onISShowFailEvent: " + val;
            if (_callBack != null) {
                _callBack.Invoke(AdsShowResult.Failed);
            }
        }

        private void OnISDidCloseEvent() {
            Debug.Log("onISDidCloseEvent");
            _lastEvent = "onISDidCloseEvent";
        }

        private void OnISAdClickedEvent() {
            Debug.Log("onISAdClickedEvent");
            _lastEvent = "onISAdClickedEvent";
        }
        #endregion
        #endregion
    }
}
