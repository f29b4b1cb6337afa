/*
 * Wraps the AdColony SDK as an IAds video source. Initialize registers the SDK's static callbacks
 * and configures four zones. IsReadyToShowVideo scans those zones and remembers the first one with
 * a video, and ShowAds plays in that remembered zone, so a readiness check should run just before
 * each show. The SDK's finish callback becomes Finished or Skipped for the callback saved by
 * ShowAds, and sound is toggled through AdsManager around playback; picture ads are never offered.
 */
using Zendanor.Debugging;
using System;
using UnityEngine;

namespace CytaVan.Core.Ads
{
    public class AdColonyAds : MonoBehaviour, IAds
    {
        private const string appId = "YOUR_ADCOLONY_APP_ID"; // App Id
        private const string zoneIdForFreeLife = "YOUR_ADCOLONY_ZONE_ID_LIFE"; // Zone Id - 1 for free lifes
        private const string zoneIdForFreeCookies = "YOUR_ADCOLONY_ZONE_ID_COOKIES"; // Zone Id - 2 for free cookie
        private const string zoneIdForFreeGems = "YOUR_ADCOLONY_ZONE_ID_GEMS"; //  Zone Id - 3 for free gems
        private const string zoneIdForPrize = "YOUR_ADCOLONY_ZONE_ID_PRIZE"; //  Zone Id - 4 for prize

        /// <summary>
        /// Holds only the latest caller's callback; a second ShowAds before the first video
        /// finishes replaces it, and it is not cleared after use.
        /// </summary>
        private Action<AdsShowResult> _callBack;

        /// <summary>
        /// Order sets priority: IsReadyToShowVideo settles on the first zone in this list that has
        /// a video.
        /// </summary>
        private readonly string[] zonesArray = new string[]
        {
            zoneIdForFreeLife,
            zoneIdForFreeCookies,
            zoneIdForFreeGems,
            zoneIdForPrize
        };
        /// <summary>
        /// Empty means no specific zone, in which case ShowAds uses AdColony's parameterless
        /// ShowVideoAd.
        /// </summary>
        private string lastAvailableZone = string.Empty;

        public void Initialize()
        {
            MonoLog.LogWarning(MonoLog.Channel.Ads, "AdColonyAds::Initialize Start");
            // Set callbacks
            AdColony.OnVideoStarted = OnVideoStarted;
            AdColony.OnVideoFinished = OnVideoFinished;
            AdColony.OnV4VCResult = OnV4VCResult;
            AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;

            // Passes the same four zones that zonesArray scans, so every zone the readiness check
            // can pick has been configured here.
            AdColony.Configure("1.0.0", appId, new string[] { zoneIdForFreeLife, zoneIdForFreeCookies, zoneIdForFreeGems, zoneIdForPrize });
            MonoLog.LogWarning(MonoLog.Channel.Ads, "AdColonyAds::Initialize End");
        }


        public void ShowAds(Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            _callBack = callback;
            string zoneId = GetZoneId(reward);

            // Example: if at the last check only the gems zone had a video, lastAvailableZone
            // holds that zone's id and the video plays there; if no zone had one but the general
            // check passed, it is empty and the parameterless call is used.
            if (lastAvailableZone == string.Empty)
                AdColony.ShowVideoAd();
            else
                AdColony.ShowVideoAd(lastAvailableZone);
        }

        public bool IsReadyToShowVideo(RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            // Each zone id is stored before it is tested, so on a true return lastAvailableZone
            // already names the zone that passed.
            lastAvailableZone = string.Empty;

            for (int i = 0; i < zonesArray.Length; ++i)
            {
                lastAvailableZone = zonesArray[i];
                if (AdColony.IsVideoAvailable(lastAvailableZone))
                    return true;
            }

            // Reset before the general check so a failed zone scan does not leave the last tested
            // zone id behind for ShowAds.
            lastAvailableZone = string.Empty;
            if (AdColony.IsVideoAvailable())
                return true;

            return false;
        }

        public bool IsReadyToShowPicture(RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            return false;
        }


        private void OnVideoStarted()
        {
            MonoLog.LogWarning(MonoLog.Channel.Ads, "AdColonyAds::OnVideoStarted");

            AdsManager.Instance.DisableAllSounds(true);
        }


        private void OnVideoFinished(bool adShown)
        {
            MonoLog.LogWarning(MonoLog.Channel.Ads, "AdColonyAds::OnVideoFinished " + adShown);

            AdsManager.Instance.DisableAllSounds(false);

            if (_callBack != null)
            {
                // A false adShown from the SDK is reported as Skipped; the callback gets no Failed
                // result from this class.
                if (adShown)
                    _callBack(AdsShowResult.Finished);
                else
                    _callBack(AdsShowResult.Skipped);
            }
        }


        private void OnV4VCResult(bool success, string name, int amount)
        {
            MonoLog.LogWarning(MonoLog.Channel.Ads, "AdColonyAds::OnV4VCResult " + success + " " + name + " " + amount);
        }


        private void OnAdAvailabilityChange(bool available, string zone_id)
        {
            MonoLog.LogWarning(MonoLog.Channel.Ads, "AdColonyAds::OnAdAvailabilityChange " + available + " " + zone_id);
        }

        /// <summary>
        /// Maps a reward to its zone id; Default and any reward not listed return an empty string.
        /// </summary>
        private string GetZoneId(RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            string zoneId = string.Empty;
            switch (reward)
            {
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
    }
}
