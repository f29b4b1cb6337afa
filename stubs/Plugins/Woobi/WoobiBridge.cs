// Stand-in for the Woobi offer-wall SDK: each sponsored offer opened is completed and closed, and earns one point.
using System;

public static class WoobiBridge
{
    private static double _points;

    public static void Init()
    {
        WoobiEventListener.RaiseInitialized();
    }

    public static void GetAndShowSponsoredBy(string appId)
    {
        WoobiEventListener.RaiseShowPopup();
        _points++;
        WoobiEventListener.RaiseClosePopup();
    }

    public static void getPoints(string appId, string secretKey, Action<string> onError, Action<double> onSuccess)
    {
        if (onSuccess != null) onSuccess(_points);
    }
}
