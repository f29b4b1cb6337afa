/*
 * One ad network as AdsManager sees it.
 */
using System;

namespace CytaVan.Core.Ads
{
    public interface IAds
    {
        void Initialize();
        void ShowAds(Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default);
        /// <summary>
        /// Readiness is asked separately for video and picture ads, each by the same reward kind
        /// that ShowAds takes.
        /// </summary>
        bool IsReadyToShowVideo(RewardForAdsSee reward = RewardForAdsSee.Default);
        bool IsReadyToShowPicture(RewardForAdsSee reward = RewardForAdsSee.Default);
    }
}
