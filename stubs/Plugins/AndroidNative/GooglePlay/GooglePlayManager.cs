// Stand-in for the Android native plug-in's Play Games manager: the local player, the achievements unlocked and the leaderboards reported, answered on the next frame; the screens log what they would show.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : AndroidNativeSingleton<GooglePlayManager>
{
    public const string LOCAL_PLAYER_ID = "local_player";
    public const string LOCAL_PLAYER_NAME = "Player";

    public static event Action<GP_AchievementResult> ActionAchievementUpdated;
    public static event Action<GooglePlayResult> ActionAchievementsLoaded;
    public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
    public static event Action<GooglePlayResult> ActionScoresListLoaded;
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;
    public static event Action<GooglePlayResult> ActionFriendsListLoaded;
    public static event Action<GooglePlayGiftRequestResult> ActionSendGiftResultReceived;
    public static event Action<List<GPGameRequest>> ActionGameRequestsAccepted;
    public static event Action<List<GPGameRequest>> ActionPendingGameRequestsDetected;
    public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded;
    public static event Action<string> ActionOAuthTokenLoaded;

    public GooglePlayerTemplate player { get; private set; }
    public readonly Dictionary<string, GooglePlayerTemplate> players = new Dictionary<string, GooglePlayerTemplate>();
    public readonly List<string> unlockedAchievements = new List<string>();
    private readonly Dictionary<string, GPLeaderBoard> _leaderBoards = new Dictionary<string, GPLeaderBoard>();

    internal void SignInLocalPlayer()
    {
        // The player is always the same fixed local one with no picture, unlike the plug-in, which
        // takes the account signed in to Play Games.
        player = new GooglePlayerTemplate(LOCAL_PLAYER_ID, LOCAL_PLAYER_NAME, null);
        players[player.playerId] = player;
    }

    private bool IsConnected
    {
        get { return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED; }
    }

    public void UnlockAchievementById(string achievementId)
    {
        if (!IsConnected)
        {
            Raise(() => ActionAchievementUpdated, new GP_AchievementResult(achievementId, GooglePlayResult.STATUS_NOT_CONNECTED, "Not connected"));
            return;
        }
        if (!unlockedAchievements.Contains(achievementId)) unlockedAchievements.Add(achievementId);
        Raise(() => ActionAchievementUpdated, new GP_AchievementResult(achievementId, GooglePlayResult.STATUS_OK, "Unlocked"));
    }

    // On success the result's message is the leaderboard id.
    public void SubmitScoreById(string leaderboardId, long score)
    {
        if (!IsConnected)
        {
            Raise(() => ActionScoreSubmited, new GP_LeaderboardResult(GooglePlayResult.STATUS_NOT_CONNECTED, "Not connected"));
            return;
        }
        GPLeaderBoard board;
        // Any id gets a new empty board here, kept only in memory until the object goes; Play
        // Games boards are set up ahead on its servers and keep their scores.
        if (!_leaderBoards.TryGetValue(leaderboardId, out board))
        {
            board = new GPLeaderBoard(leaderboardId);
            _leaderBoards.Add(leaderboardId, board);
        }
        board.Submit(player.playerId, score);
        Raise(() => ActionScoreSubmited, new GP_LeaderboardResult(GooglePlayResult.STATUS_OK, leaderboardId));
    }

    // Raises the loaded event with the boards held; returns whether the load started.
    public bool LoadLeaderBoards()
    {
        if (!IsConnected)
        {
            Raise(() => ActionLeaderboardsLoaded, new GooglePlayResult(GooglePlayResult.STATUS_NOT_CONNECTED, "Not connected"));
            return false;
        }
        // Only boards scored on since this object was made are counted, not those a Play Games
        // account holds.
        Raise(() => ActionLeaderboardsLoaded, new GooglePlayResult(GooglePlayResult.STATUS_OK, _leaderBoards.Count + " leaderboards"));
        return true;
    }

    public GPLeaderBoard GetLeaderBoard(string leaderboardId)
    {
        GPLeaderBoard board;
        _leaderBoards.TryGetValue(leaderboardId, out board);
        return board;
    }

    // Only the local player is connected here.
    public void LoadConnectedPlayers()
    {
        Raise(() => ActionFriendsListLoaded, new GooglePlayResult(GooglePlayResult.STATUS_OK, players.Count + " players"));
    }

    public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload)
    {
        int code = IsConnected ? GooglePlayResult.STATUS_OK : GooglePlayResult.STATUS_NOT_CONNECTED;
        Debug.Log("GooglePlayManager :: gift request " + type + " for " + requestLifetimeDays + " days: " + description + (IsConnected ? ", sent" : ", not signed in"));
        Raise(() => ActionSendGiftResultReceived, new GooglePlayGiftRequestResult(code));
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        if (!IsConnected) return;
        GPLeaderBoard board = GetLeaderBoard(leaderboardId);
        GPScore score = board == null ? null : board.GetScoreByPlayerId(player.playerId, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
        Debug.Log("GooglePlayManager :: leaderboard " + leaderboardId + ": " + (score == null ? "no score" : "score " + score.score + ", rank " + score.rank));
    }

    public void ShowAchievementsUI()
    {
        if (!IsConnected) return;
        Debug.Log("GooglePlayManager :: achievements unlocked: " + string.Join(", ", unlockedAchievements));
    }

    // No requests come in here, so the dialog accepts none.
    public void ShowRequestsAccepDialog()
    {
    }

    // The listeners go with the object (e.g. when the engine is reset).
    protected override void OnDestroy()
    {
        base.OnDestroy();
        ActionAchievementUpdated = null;
        ActionAchievementsLoaded = null;
        ActionScoreSubmited = null;
        ActionScoresListLoaded = null;
        ActionLeaderboardsLoaded = null;
        ActionFriendsListLoaded = null;
        ActionSendGiftResultReceived = null;
        ActionGameRequestsAccepted = null;
        ActionPendingGameRequestsDetected = null;
        ActionAvailableDeviceAccountsLoaded = null;
        ActionOAuthTokenLoaded = null;
    }

    // The handlers are read when the answer runs, so those subscribed after the call hear it too, as on a device.
    private void Raise<T>(Func<Action<T>> action, T result)
    {
        Answer(() =>
        {
            Action<T> handlers = action();
            if (handlers != null) handlers(result);
        });
    }
}
