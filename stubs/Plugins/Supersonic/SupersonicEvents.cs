// Stand-in for the Supersonic SDK's event object: it raises the SDK's answers as static events, deferred ones on its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SupersonicEvents : MonoBehaviour
{
    public static event Action<Dictionary<string, object>> onRVInitSuccessEvent;
    public static event Action<string> onRVInitFailEvent;
    public static event Action onRVNoMoreOffersEvent;
    public static event Action<int> onRVAdCreditedEvent;
    public static event Action onRVWillOpenEvent;
    public static event Action onRVDidCloseEvent;

    private static readonly List<Action> _pending = new List<Action>();

    internal static void Post(Action answer)
    {
        _pending.Add(answer);
    }

    internal static void RaiseRewardedVideoInitSuccess()
    {
        if (onRVInitSuccessEvent != null) onRVInitSuccessEvent(new Dictionary<string, object>());
    }

    /// <summary>
    /// Open, credit and close fire at once here; the real SDK raises them as the video plays.
    /// </summary>
    internal static void RaiseRewardedVideoShown(int credits)
    {
        if (onRVWillOpenEvent != null) onRVWillOpenEvent();
        if (onRVAdCreditedEvent != null) onRVAdCreditedEvent(credits);
        if (onRVDidCloseEvent != null) onRVDidCloseEvent();
    }

    private void Update()
    {
        if (_pending.Count == 0) return;
        Action[] answers = _pending.ToArray();
        _pending.Clear();
        foreach (Action answer in answers) answer();
    }
}
