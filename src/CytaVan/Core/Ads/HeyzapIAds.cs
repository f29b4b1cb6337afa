// Stand-in for the Heyzap ad network (no SDK here): ready once initialized; a shown ad is reported watched to the end.
using System;
using UnityEngine;

namespace CytaVan.Core.Ads
{
    public class HeyzapIAds : MonoBehaviour, IAds
    {
        private bool _isInitialized;

        public void Initialize()
        {
            _isInitialized = true;
        }

        public void ShowAds(Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            Debug.Log("HeyzapIAds :: ShowAds " + reward);
            if (callback != null)
                callback(AdsShowResult.Finished);
        }

        public bool IsReadyToShowVideo(RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            return _isInitialized;
        }

        public bool IsReadyToShowPicture(RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            return false;
        }
    }
}
