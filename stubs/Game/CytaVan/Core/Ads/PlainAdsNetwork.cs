// Base of the stand-ins for the ad networks that the game wraps without calling an SDK (Google, Chartboost,
// Heyzap): ready once initialized; a shown ad is reported watched to the end.
using System;
using UnityEngine;

namespace CytaVan.Core.Ads
{
    public abstract class PlainAdsNetwork : MonoBehaviour, IAds
    {
        private bool _isInitialized;

        public void Initialize()
        {
            _isInitialized = true;
        }

        public void ShowAds(Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            Debug.Log(GetType().Name + " :: ShowAds " + reward);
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
