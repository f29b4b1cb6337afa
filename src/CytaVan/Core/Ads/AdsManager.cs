/*
 * Sets up a series of ad-network components on this game object over several frames, then on
 * request checks connectivity and shows an ad from the Heyzap component if one is ready. Init must
 * run as a coroutine before ShowAds; it loads per-network chances from InsideDataController, adds
 * each network component, and drops a network's key from that dictionary when its setup throws.
 * ShowAds raises a two-second cooldown flag, runs NetworkService.CheckInternet, and on success
 * hands off to ProceedLogicAds, which keeps IsAdsActive set until the wrapped callback reports a
 * result. Shows are logged to StatisticsManager, and GetAdsByString maps the same string keys to
 * components for DebugExecuteAds.
 */
using Zendanor;
using Zendanor.Debugging;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Utils;

/**************************************************************************************/
namespace CytaVan.Core.Ads
{
    /// <summary>
    /// English:
    /// Manage In Game Interitials and Vieow Ads.
    /// 
    /// Usage:
    /// 1) Use ShowAds(Action<AdsShowResult> callback) for show ads.
    /// </summary>
    public class AdsManager : MonoSingleton<AdsManager>
    {
        /// <summary>
        /// Keyed by the same network strings that GetAdsByString uses ("google", "adcolony",
        /// "applovin" and so on); Init replaces it wholesale and removes a key whenever that
        /// network's Initialize throws.
        /// </summary>
        public Dictionary<string, float> _chancesToShowAds = new Dictionary<string, float>();
        public List<string> sortedKeys = new List<string>();

        /// <summary>
        /// One component per network, added to this game object by Init; a field is set back to
        /// null when that network's setup throws, so every reader must null-check it.
        /// </summary>
        private UnityIAds _unityAds;
        private AdColonyAds _adColonyAds;
        private GoogleAds _googleAds;
        private AppLovinAds _appLovinAds;
        private VungleAds _vungleAds;
        private SuperSonicAds _superSonic;
        private WoobiAds _woobiAds;
        private ChartboostAds _chartBoostAds;
        private HeyzapIAds _heyzapAds;

        public IEnumerator Init()
        {
            _chancesToShowAds = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetChancesToShowAds();

            // An empty dictionary ends the coroutine here, so no component is added and every
            // network field stays null; ProceedLogicAds then always reports Failed.
            if (_chancesToShowAds.Count == 0)
                yield break;

            // Each network is set up in its own try block so that one network throwing does not
            // stop the rest; on failure the field is nulled and its key removed, though the added
            // component stays on the game object.
            try
            {
                _googleAds = gameObject.AddComponent<GoogleAds>();
                _googleAds.Initialize();
            }
            catch (Exception e)
            {
                _googleAds = null;
                _chancesToShowAds.Remove("google");
                MonoLog.LogError(MonoLog.Channel.Ads, "_googleAds.Initialize failed");
                MonoLog.LogError(MonoLog.Channel.Ads, e.ToString());
            }

            try
            {
                _adColonyAds = gameObject.AddComponent<AdColonyAds>();
                _adColonyAds.Initialize();
            }
            catch (Exception e)
            {
                _adColonyAds = null;
                _chancesToShowAds.Remove("adcolony");
                MonoLog.LogError(MonoLog.Channel.Ads, "_adColonyAds.Initialize failed");
                MonoLog.LogError(MonoLog.Channel.Ads, e.ToString());
            }

            // Yielding 0 waits one frame, spreading the network setup over several frames instead
            // of running it all in one.
            yield return 0;

            try
            {
                // The SDK key is set before the component is added and initialized, so it is
                // already in place when Initialize runs.
                AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
                _appLovinAds = gameObject.AddComponent<AppLovinAds>();
                _appLovinAds.Initialize();
            }
            catch (Exception e)
            {
                _appLovinAds = null;
                _chancesToShowAds.Remove("applovin");
                MonoLog.LogError(MonoLog.Channel.Ads, "_appLovinAds.Initialize failed");
                MonoLog.LogError(MonoLog.Channel.Ads, e.ToString());
            }

            yield return 0;

            try
            {
                _vungleAds = gameObject.AddComponent<VungleAds>();
                _vungleAds.Initialize();
            }
            catch (Exception e)
            {
                _vungleAds = null;
                _chancesToShowAds.Remove("vungle");
                MonoLog.LogError(MonoLog.Channel.Ads, "_vungleAds.Initialize failed");
                MonoLog.LogError(MonoLog.Channel.Ads, e.ToString());
            }

            // The component is added now, but its Initialize is scheduled through
            // GameUtils.Waiting with 0.1f and Init does not wait for it; a failure there nulls
            // _superSonic and removes "sonic", possibly after Init has already finished.
            _superSonic = gameObject.AddComponent<SuperSonicAds>();

            StartCoroutine(GameUtils.Waiting(0.1f, delegate ()
            {
                try
                {
                    _superSonic.Initialize();
                }
                catch (Exception e)
                {
                    _superSonic = null;
                    _chancesToShowAds.Remove("sonic");
                    MonoLog.LogError(MonoLog.Channel.Ads, "_superSonic.Initialize failed");
                    MonoLog.LogError(MonoLog.Channel.Ads, e.ToString());
                }
            }));

            try
            {
                _unityAds = gameObject.AddComponent<UnityIAds>();
                _unityAds.Initialize();
            }
            catch (Exception e)
            {
                _unityAds = null;
                _chancesToShowAds.Remove("unityad");
                MonoLog.LogError(MonoLog.Channel.Ads, "_unityAds.Initialize failed");
                MonoLog.LogError(MonoLog.Channel.Ads, e.ToString());
            }

            yield return 0;

            try
            {
                _heyzapAds = gameObject.AddComponent<HeyzapIAds>();
                _heyzapAds.Initialize();
            }
            catch (Exception e)
            {
                _heyzapAds = null;
                _chancesToShowAds.Remove("heyzap");
                MonoLog.LogError(MonoLog.Channel.Ads, "_heyzapAds.Initialize failed");
                MonoLog.LogError(MonoLog.Channel.Ads, e.ToString());
            }

            yield return 0;
        }

        /// <summary>
        /// English:
        /// Shows next ready ad.
        /// </summary>
        /// <param name="callback">Invoked with the result after the Ad is closed or failed.</param>
        public bool ShowAds(Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            // While the cooldown runs, the call is refused and returns false without invoking the
            // callback; true means a request was started and the result will arrive through the
            // callback.
            if (cooldown)
                return false;

            // StartCoroutine runs ShowAdsCoolDown up to its first yield at once, so cooldown is
            // already true when this call returns and a second call in the same frame is refused.
            StartCoroutine("ShowAdsCoolDown");
            StartCoroutine(NetworkService.CheckInternet(() =>
            {
                ProceedLogicAds(callback, reward);
            }, (errorMsg) =>
            {
                // A failed connectivity check clears the flag early so the player can retry at
                // once; the running ShowAdsCoolDown still sets it false again when its two seconds
                // pass.
                cooldown = false;
                if (callback != null)
                {
                    callback(AdsShowResult.Failed);
                }
                GameUtils.ShowNetworkErrorMessage();

            }));

            return true;
        }

        bool cooldown = false;

        System.Collections.IEnumerator ShowAdsCoolDown()
        {
            // Example: a call at t=0 raises the flag, calls until t=2 s return false, and
            // WaitForSeconds counts scaled game time, so a time scale of 0 keeps the flag raised.
            cooldown = true;
            yield return new WaitForSeconds(2);
            cooldown = false;
        }

        /// <summary>
        /// True from the start of ProceedLogicAds until a result reaches the wrapped callback; if a
        /// network never calls back, it stays true.
        /// </summary>
        public bool IsAdsActive
        {
            get { return isAdsActive; }
            private set { isAdsActive = value; }
        }

        private bool isAdsActive = false;

        private void ProceedLogicAds(Action<AdsShowResult> _callback, RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            IsAdsActive = true;
            // Wraps the caller's callback so IsAdsActive is cleared on every outcome, including
            // the no-ready-ad Failed path below.
            Action<AdsShowResult> _closeCallback = delegate (AdsShowResult result)
            {
                IsAdsActive = false;
                if (_callback != null)
                    _callback(result);
            };

            // Only the Heyzap component is consulted; readiness is checked with the Default reward
            // while the show itself passes the requested reward.
            IAds farAds = _heyzapAds;

            if (farAds != null && (farAds.IsReadyToShowVideo(RewardForAdsSee.Default) || farAds.IsReadyToShowPicture(RewardForAdsSee.Default)))
            {
                farAds.ShowAds(_closeCallback, reward);
                // Both analytics events are sent right after the network's ShowAds call returns,
                // so they count show requests rather than finished views.
                MonoSingleton<StatisticsManager>.Instance.OnEvent("ads_type", "SHOW_ADS", "heyzap", 0);
                MonoSingleton<StatisticsManager>.Instance.OnEventNew("PROFIT", "show_ads", string.Empty, 0);
                return;
            }
            else
            {
                // Reaching here means the Heyzap component is null, either because its setup
                // failed or because Init stopped early on an empty dictionary, or it has neither a
                // video nor a picture ready.
                MonoLog.LogError(MonoLog.Channel.Ads, "AdsManager::ProceedLogicAds no ready ads!");
                if (_closeCallback != null)
                {
                    _closeCallback(AdsShowResult.Failed);
                }
                return;
            }
        }

        private IAds GetAdsByString(string adsName)
        {
            IAds ads = null;

            // Unknown names match no case and return null, as do networks whose setup failed.
            switch (adsName)
            {
                case "unityad": ads = _unityAds; break;
                case "adcolony": ads = _adColonyAds; break;
                case "google": ads = _googleAds; break;
                case "applovin": ads = _appLovinAds; break;
                case "vungle": ads = _vungleAds; break;
                case "sonic": ads = _superSonic; break;
                case "woobi": ads = _woobiAds; break;
                case "chartboost": ads = _chartBoostAds; break;
                case "heyzap": ads = _heyzapAds; break;
            }

            return ads;
        }

        public void DisableAllSounds(bool isDisable)
        {
        }


        /// <summary>
        /// Returns a status string: "show" when a ready ad was started, "notready" when none is
        /// ready, "ads is null" for an unknown or failed network, or "ads exception" if the
        /// readiness check or the show throws; the result itself is only logged.
        /// </summary>
        private string DebugExecuteAds(string adsName, string adsStateLabel)
        {
            string str = "none";
            IAds ads = GetAdsByString(adsName);

            try
            {
                if (ads != null)
                {
                    if (ads.IsReadyToShowVideo(RewardForAdsSee.Default) || ads.IsReadyToShowPicture(RewardForAdsSee.Default))
                    {
                        str = "show";
                        Action<AdsShowResult> callback = delegate (AdsShowResult result)
                        {
                            MonoLog.LogWarning(MonoLog.Channel.Ads, " -= Ads Debug: result = " + result);
                            adsStateLabel = result.ToString();
                        };
                        ads.ShowAds(callback, RewardForAdsSee.Default);
                    }
                    else
                    {
                        str = "notready";
                    }
                }
                else
                    str = "ads is null";
            }
            catch (Exception)
            {
                str = "ads exception";
            }
            return str;
        }
    }
}
