// Stand-in for the Woobi SDK's listener: the SDK's callbacks as static events.
using System;

public static class WoobiEventListener
{
    public static event Action onInitializedListener;
    /// <summary>
    /// Never raised in this stub, nor onCloseOffersListener; the SDK raises both.
    /// </summary>
    public static event Action<string> onErrorListener;
    public static event Action onShowPopupListener;
    public static event Action onClosePopupListener;
    public static event Action onCloseOffersListener;

    internal static void RaiseInitialized()
    {
        if (onInitializedListener != null) onInitializedListener();
    }

    internal static void RaiseShowPopup()
    {
        if (onShowPopupListener != null) onShowPopupListener();
    }

    internal static void RaiseClosePopup()
    {
        if (onClosePopupListener != null) onClosePopupListener();
    }
}
