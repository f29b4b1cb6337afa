// Stand-in for the AppLovin SDK: interstitials load at once and each one shown is watched and closed; events go by SendMessage to the listener object.
using UnityEngine;

public static class AppLovin
{
    private static bool _initialized;
    private static bool _preloaded;
    private static string _listenerName;

    public static void SetSdkKey(string sdkKey)
    {
    }

    public static void InitializeSdk()
    {
        _initialized = true;
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        _listenerName = gameObjectName;
    }

    public static void PreloadInterstitial()
    {
        if (!_initialized) return;
        _preloaded = true;
        Send("LOADEDINTER");
    }

    public static bool HasPreloadedInterstitial()
    {
        return _preloaded;
    }

    public static void ShowInterstitial()
    {
        if (!_initialized) return;
        _preloaded = false;
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    private static void Send(string appLovinEvent)
    {
        GameObject listener = _listenerName == null ? null : GameObject.Find(_listenerName);
        if (listener != null) listener.SendMessage("onAppLovinEventReceived", appLovinEvent);
    }
}
