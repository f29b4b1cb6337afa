// Stand-in for the Vungle SDK: an ad is available once initialized, and each one played is watched to its full length.
using System;

public static class Vungle
{
    public const double AD_LENGTH_SECONDS = 30;

    public static event Action onAdStartedEvent;
    public static event Action onAdEndedEvent;
    public static event Action<double, double> onAdViewedEvent;
    public static event Action onCachedAdAvailableEvent;

    private static bool _initialized;

    public static void init(string androidAppId, string iosAppId)
    {
        _initialized = true;
    }

    public static bool isAdvertAvailable()
    {
        return _initialized;
    }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        if (!_initialized) return;
        if (onAdStartedEvent != null) onAdStartedEvent();
        if (onAdViewedEvent != null) onAdViewedEvent(AD_LENGTH_SECONDS, AD_LENGTH_SECONDS);
        if (onAdEndedEvent != null) onAdEndedEvent();
    }
}
