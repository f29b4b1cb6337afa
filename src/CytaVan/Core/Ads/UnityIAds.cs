/*
 * Adapts Unity Ads to IAds. Initialize starts the SDK with the game id only where the platform is
 * supported and otherwise just logs. ShowAds and IsReadyToShowVideo both turn the requested reward
 * into a zone id through GetZoneId. The SDK's show result goes straight to the caller's callback,
 * and this class does no sound muting.
 */
using System;
using Zendanor.Debugging;
using UnityEngine;
using UnityEngine.Advertisements;

namespace CytaVan.Core.Ads
{
    public class UnityIAds : MonoBehaviour, IAds
    {
        # region Variables
        /// <summary>
        /// All four zone constants hold the same string, so every reward reads the same zone.
        /// </summary>
        private const string zoneIdForFreeLife = "defaultVideoAndPictureZone";
        private const string zoneIdForFreeCookies = "defaultVideoAndPictureZone";
        private const string zoneIdForFreeGems = "defaultVideoAndPictureZone";
        private const string zoneIdForPrize = "defaultVideoAndPictureZone";
        
        private const string _appId = "YOUR_UNITY_ADS_GAME_ID";
        
        
        #endregion
        
        public void Initialize() {
            MonoLog.LogWarning(MonoLog.Channel.Ads, "UnityAds::Initialize Start");

            // This is always false, so the SDK is initialized outside test mode.
            bool testMode = false;
            
            if (Advertisement.isSupported) {
                Advertisement.allowPrecache = true;
                Advertisement.Initialize (_appId, testMode);
                Advertisement.allowPrecache = true;
            } else {
                MonoLog.LogWarning(MonoLog.Channel.Ads, "UnityAds::Start initialized failed");
            }
            
            MonoLog.LogWarning(MonoLog.Channel.Ads, "UnityAds::Initialize End");
        }

        public void ShowAds(System.Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default) {
            ShowOptions options = new ShowOptions();
            // Each call builds its own ShowOptions, so the callback is captured per show rather
            // than kept in a field. A null callback is ignored.
            options.resultCallback = delegate(ShowResult showResult) {
                if (callback != null) {
                    // The cast converts by underlying numeric value, so the result depends on
                    // AdsShowResult members sharing ShowResult's values.
                    callback((AdsShowResult)showResult);
                }
            };

            string zoneId = GetZoneId(reward);
            
            Advertisement.Show(zoneId, options);
        }

        public bool IsReadyToShowVideo(RewardForAdsSee reward = RewardForAdsSee.Default) {
            string zoneId = GetZoneId(reward);
            
            if(Advertisement.isReady(zoneId)) {
                return true;
            }

            return false;
        }

        public bool IsReadyToShowPicture(RewardForAdsSee reward = RewardForAdsSee.Default) {
            return false;
        }
        
        #region Private

        /// <summary>
        /// Default, or any reward not listed, falls back to the free-life zone. For example,
        /// RewardForAdsSee.Default matches no case and returns zoneIdForFreeLife.
        /// </summary>
        private string GetZoneId(RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            string zoneId = zoneIdForFreeLife;
            switch (reward){
                case RewardForAdsSee.Cookies:
                    zoneId = zoneIdForFreeCookies;
                    break;
                case RewardForAdsSee.Life:
                    zoneId = zoneIdForFreeLife;
                    break;
                case RewardForAdsSee.Prize:
                    zoneId = zoneIdForPrize;
                    break;
                case RewardForAdsSee.Gems:
                    zoneId = zoneIdForFreeGems;
                    break;
            }
            
            return zoneId;
        }
        #endregion
    }
}
