// Stand-in for the Android native plug-in's Play Games connection: connect() signs in a local player, answered on the next frame;
// without the network (Application.internetReachability) the connection fails with NETWORK_ERROR.
using System;

public enum GPConnectionState { STATE_CONNECTED, STATE_DISCONNECTED }

public class GooglePlayConnection : AndroidNativeSingleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected;
    public static event Action ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    public static event Action<GPConnectionState> ActionConnectionStateChanged;

    public static GPConnectionState state { get; private set; } = GPConnectionState.STATE_DISCONNECTED;

    public void connect()
    {
        Answer(() =>
        {
            if (state == GPConnectionState.STATE_CONNECTED) return;
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            {
                UnityEngine.Debug.Log("GooglePlayConnection :: no network, the sign-in fails");
                if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_ConnectionResultCode.NETWORK_ERROR));
                return;
            }
            GooglePlayManager.instance.SignInLocalPlayer();
            state = GPConnectionState.STATE_CONNECTED;
            UnityEngine.Debug.Log("GooglePlayConnection :: signed in the local player " + GooglePlayManager.instance.player.playerId);
            if (ActionConnectionStateChanged != null) ActionConnectionStateChanged(state);
            if (ActionPlayerConnected != null) ActionPlayerConnected();
            if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
        });
    }

    // The connection and its listeners go with its object (e.g. when the engine is reset).
    protected override void OnDestroy()
    {
        base.OnDestroy();
        state = GPConnectionState.STATE_DISCONNECTED;
        ActionPlayerConnected = null;
        ActionPlayerDisconnected = null;
        ActionConnectionResultReceived = null;
        ActionConnectionStateChanged = null;
    }
}
