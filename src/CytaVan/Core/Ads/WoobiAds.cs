/*
 * Adapts the Woobi offer wall to IAds. Initialize starts the bridge and subscribes to its listener
 * events. ShowAds stores the callback and opens the sponsored offer for the app id. Showing the
 * popup mutes sound; closing it unmutes and asks Woobi for points, turning that answer into
 * Finished or Failed. The readiness check never queries the SDK.
 */
using Zendanor.Debugging;
using UnityEngine;

namespace CytaVan.Core.Ads
{
    public class WoobiAds : MonoBehaviour, IAds
    {
        private const string SECRET_KEY = "YOUR_WOOBI_SECRET_KEY";
        private const string APP_ID = "YOUR_WOOBI_APP_ID";
        
        private System.Action<AdsShowResult> _callBack;
        
        private bool _isVideoReady = false;

        private bool _isSubscribed = false;

        private void OnEnable() {
            // Attaches again what OnDisable detached, once Subscribe has run.
            if (_isSubscribed) {
                WoobiEventListener.onInitializedListener += OnWoobiInitSuccessEvent;
                WoobiEventListener.onErrorListener += OnWoobiErrorListener;
                WoobiEventListener.onCloseOffersListener += OnCloseOffersListener;
                WoobiEventListener.onClosePopupListener += OnClosePopup;
            }
        }

        private void OnDisable() {
            // Detaches the Subscribe listeners when the component is disabled.
            WoobiEventListener.onInitializedListener -= OnWoobiInitSuccessEvent;
            WoobiEventListener.onErrorListener -= OnWoobiErrorListener;
            WoobiEventListener.onCloseOffersListener -= OnCloseOffersListener;
            WoobiEventListener.onClosePopupListener -= OnClosePopup;
        }
        
        
        public void Initialize() {
            MonoLog.LogWarning(MonoLog.Channel.Ads, "WoobiAds::Initialize Start");

            WoobiBridge.Init();
            Subscribe();
            
            MonoLog.LogWarning(MonoLog.Channel.Ads, "WoobiAds::Initialize End");
        }

        public void ShowAds(System.Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default) {
            _callBack = callback;
            WoobiBridge.GetAndShowSponsoredBy(APP_ID);
        }

        public bool IsReadyToShowVideo(RewardForAdsSee reward = RewardForAdsSee.Default) {
            // Reports ready whenever PlayContext holds a non-empty player id. Woobi itself is
            // never asked, so true does not mean an offer is loaded.
            bool deviceCountry = !string.IsNullOrEmpty(MonoSingleton<PlayContext>.Instance.PlayerId);
            
            // true && x is simply x.
            return true && deviceCountry;
        }

        public bool IsReadyToShowPicture(RewardForAdsSee reward = RewardForAdsSee.Default) {
            return false;
        }
        
        #region Private

        #region Subscribe to events
        private void Subscribe() {
            _isSubscribed = true;
            WoobiEventListener.onInitializedListener += OnWoobiInitSuccessEvent;
            WoobiEventListener.onErrorListener += OnWoobiErrorListener;
            WoobiEventListener.onCloseOffersListener += OnCloseOffersListener;
            WoobiEventListener.onClosePopupListener += OnClosePopup;
            WoobiEventListener.onShowPopupListener += OnShowPopup;
        }
        #endregion

        /// <summary>
        /// Subscribed but empty: init success and offer-wall close change no state.
        /// </summary>
        void OnWoobiInitSuccessEvent() {
        }

        void OnWoobiErrorListener(string errorDescription) {
            Debug.LogError("onWoobiErrorListenerEvent:: " + errorDescription);
        }

        void OnCloseOffersListener() {
        }

        private void OnShowPopup() {
            Debug.LogWarning("onWoobi onShowPopupListener");
            MonoSingleton<AdsManager>.Instance.DisableAllSounds(true);
        }
        
        void OnClosePopup() {
            Debug.LogWarning("onWoobi onClosePopupListener");
            MonoSingleton<AdsManager>.Instance.DisableAllSounds(false);
            // Points are requested only when a callback is stored. Because _callBack is never
            // cleared, a callback left over from an earlier show also triggers the request.
            if (_callBack != null) {
                // The outcome of the points query, not the popup closing, decides the result. Any
                // error gives Failed, and any answer gives Finished whatever its value; for
                // example, 0 points still reports Finished.
                WoobiBridge.getPoints(APP_ID, SECRET_KEY,
                                      delegate(string error) {
                                          _callBack.Invoke(AdsShowResult.Failed);
                                      }, // what to do on error
                                      delegate(double points) {
                                          _callBack.Invoke(AdsShowResult.Finished);
                                      }); // what to do on success
            }
        }

        #endregion
    }
}
