// Stand-in for the Supersonic SDK: rewarded video is ready once initialized (reported on the next frame by SupersonicEvents), and each video shown is watched and credited.
public static class Supersonic
{
    public static bool isInterstitialAvailable;

    private static bool _rewardedVideoReady;

    public static void init()
    {
    }

    // As on a device, the SDK answers later: SupersonicEvents raises the init success on its next Update.
    public static void initRewardedVideo(string appKey, string userId)
    {
        SupersonicEvents.Post(() =>
        {
            _rewardedVideoReady = true;
            SupersonicEvents.RaiseRewardedVideoInitSuccess();
        });
    }

    public static void showRewardedVideo()
    {
        if (!_rewardedVideoReady) return;
        SupersonicEvents.RaiseRewardedVideoShown(1);
    }
}
