// Stand-in for the AdColony SDK: videos are available once configured, and each one shown is watched to the end and rewarded.
using System;

public static class AdColony
{
    public static Action OnVideoStarted;
    public static Action<bool> OnVideoFinished;
    public static Action<bool, string, int> OnV4VCResult;
    public static Action<bool, string> OnAdAvailabilityChange;

    private static string[] _zones = new string[0];

    public static void Configure(string appVersion, string appId, string[] zoneIds)
    {
        _zones = zoneIds;
        if (OnAdAvailabilityChange != null)
            foreach (string zone in _zones) OnAdAvailabilityChange(true, zone);
    }

    public static bool IsVideoAvailable()
    {
        return _zones.Length > 0;
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return Array.IndexOf(_zones, zoneId) >= 0;
    }

    public static void ShowVideoAd()
    {
        if (_zones.Length > 0) ShowVideoAd(_zones[0]);
    }

    // The zone's reward name and amount are set on AdColony's server, not known here.
    public static void ShowVideoAd(string zoneId)
    {
        if (!IsVideoAvailable(zoneId)) return;
        if (OnVideoStarted != null) OnVideoStarted();
        if (OnV4VCResult != null) OnV4VCResult(true, string.Empty, 0);
        if (OnVideoFinished != null) OnVideoFinished(true);
    }
}
