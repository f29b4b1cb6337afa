// Stand-in for the Android native plug-in's Play Games connection: connect() signs in a local player at once.
using System;

public enum GPConnectionState { STATE_CONNECTED, STATE_DISCONNECTED }

public class GooglePlayConnection
{
    public static event Action ActionPlayerConnected;
    public static event Action ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    public static event Action<GPConnectionState> ActionConnectionStateChanged;

    private static readonly GooglePlayConnection _instance = new GooglePlayConnection();
    public static GooglePlayConnection instance { get { return _instance; } }

    // The stand-in is never destroyed.
    public static bool IsDestroyed { get { return false; } }

    public static GPConnectionState state { get; private set; } = GPConnectionState.STATE_DISCONNECTED;

    public void connect()
    {
        if (state == GPConnectionState.STATE_CONNECTED) return;
        GooglePlayManager.instance.SignInLocalPlayer();
        state = GPConnectionState.STATE_CONNECTED;
        if (ActionConnectionStateChanged != null) ActionConnectionStateChanged(state);
        if (ActionPlayerConnected != null) ActionPlayerConnected();
        if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
    }
}
