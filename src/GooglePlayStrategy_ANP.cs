/*
 * Bridges the game's IPlayService interface to the Android Native Plugin's GooglePlayConnection
 * and GooglePlayManager singletons. Outgoing calls for sign-in, scores, achievements, UI screens
 * and gift requests are forwarded to those singletons. Their callbacks, subscribed in OnEnable and
 * removed in OnDisable, are translated into this class's own events, so most results reach callers
 * later rather than as return values. Player data is read from the manager's players cache.
 * Profile photos are cached as PNG files in persistentDataPath, named after the player id with
 * colons removed and fetched by a coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using CytaVan.Domain;
using Zendanor.Core;
using Zendanor.Debugging;

/// <summary>
/// Uses the Google Play Services implementation for Android specific gamecenter capabilities.  This implementation relies on the unity asset Android Native Plugins to perform the underlying native business logic. Please see the project page for information on how to acquire this asset http://u3d.as/8qu
/// </summary>
public class GooglePlayStrategy_ANP : MonoBehaviour, IPlayService
{
    public event Action OnPlayerAuthenticated;
    public event Action<string> OnPlayerFailedToAuthenticate;
    public event Action<GPConnectionState> OnConnectionStateChanged;
    public event Action<string> OnLoadPlayerDataFailed;
    public event Action<List<EndlessPlayer>> OnPlayerDataLoaded;
    /// <summary>
    /// Raised with a null list when leaderboards finish loading; callers then read individual
    /// scores through GetScoresForPlayerId.
    /// </summary>
    public event Action<List<GCScore>> OnScoresForPlayerIdLoaded;
    public event Action<string> OnScoresForPlayerIdFailed;
    public event Action<string> OnProfilePhotoLoaded;
    public event Action<string> OnProfilePhotoFailed;
    public event Action<string> OnReportScoreFailed;
    public event Action<string> OnReportScoreFinished;
    public event Action<string> OnRetrieveScoresFailed;
    public event Action<List<GCChallenge>> OnChallengesLoaded;
    public event Action<GCChallenge> OnPlayerDidSelectChallenge;
    public event Action<bool> OnGiftResult;
    public event Action<List<GPGameRequest>> OnGameRequestAccepted;
    public event Action<List<GPGameRequest>> OnPendingGiftsDetected;
    public event Action<string> OnAchievmentUpdated;
    public event Action<string> OnAchievmentUpdateFailed;
    /// <summary>
    /// Raised after OnPlayerAuthenticated or OnPlayerFailedToAuthenticate for the same result,
    /// carrying the plugin's full connection result.
    /// </summary>
    public event Action<GooglePlayConnectionResult> OnConnectionResultReceived;

    #region MonoBehaviour
    /// <summary>
    /// Subscribes to the plugin's static events each time the component is enabled, and OnDisable
    /// removes the same handlers, so an enable/disable cycle never leaves duplicate subscriptions
    /// that would raise each event twice.
    /// </summary>
    void OnEnable()
    {
        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnEnable");

        // Playservice Connect Events
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;
        GooglePlayConnection.ActionConnectionStateChanged += OnConnectionStateChangedEvent;

        // Leaderboard Events
        GooglePlayManager.ActionAchievementUpdated += OnAchivementUpdated;
        GooglePlayManager.ActionAchievementsLoaded += OnAchievementLoaded;
        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
        GooglePlayManager.ActionScoresListLoaded += OnScoreRequestReceived;

        // Gift Events
        GooglePlayManager.ActionSendGiftResultReceived += OnGiftResultEvent;
        GooglePlayManager.ActionGameRequestsAccepted += OnGameRequestAcceptedEvent;
        GooglePlayManager.ActionPendingGameRequestsDetected += OnPendingGiftsDetectedEvent;

        // Credentials
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded += OnAccsLoaded;
        GooglePlayManager.ActionOAuthTokenLoaded += OnTokenLoaded;

        // Other
        GooglePlayManager.ActionFriendsListLoaded += OnFriendListLoaded;
        GooglePlayManager.ActionLeaderboardsLoaded += OnLoadLeaderboardsEvent;
    }

    private void OnDisable()
    {
        // Unsubscribes only from a singleton whose IsDestroyed flag is false; handlers on a
        // destroyed singleton are left untouched.
        if (!GooglePlayConnection.IsDestroyed)
        {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResult;
            GooglePlayConnection.ActionConnectionStateChanged -= OnConnectionStateChangedEvent;
        }

        if (!GooglePlayManager.IsDestroyed)
        {
            GooglePlayManager.ActionAchievementUpdated -= OnAchivementUpdated;
            GooglePlayManager.ActionAchievementsLoaded -= OnAchievementLoaded;
            GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
            GooglePlayManager.ActionScoresListLoaded -= OnScoreRequestReceived;

            GooglePlayManager.ActionSendGiftResultReceived -= OnGiftResultEvent;
            GooglePlayManager.ActionPendingGameRequestsDetected -= OnPendingGiftsDetectedEvent;
            GooglePlayManager.ActionGameRequestsAccepted -= OnGameRequestAcceptedEvent;
            GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= OnAccsLoaded;
            GooglePlayManager.ActionOAuthTokenLoaded -= OnTokenLoaded;
            GooglePlayManager.ActionFriendsListLoaded -= OnFriendListLoaded;
            GooglePlayManager.ActionLeaderboardsLoaded -= OnLoadLeaderboardsEvent;
        }
    }
    #endregion

    #region IPlayService

    /// <summary>
    /// Calls connect only when the state is not STATE_CONNECTED; the outcome arrives asynchronously
    /// through OnConnectionResult.
    /// </summary>
    public void AuthenticateLocalPlayer()
    {
        if (!IsPlayerAuthenticated())
        {
            MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::AuthenticateLocalPlayer call");
            GooglePlayConnection.instance.connect();
        }
    }

    public bool IsPlayerAuthenticated()
    {
        return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
    }

    /// <summary>
    /// The id is used only for the leaderboard screen and timeScope is ignored; any view state
    /// other than Leaderboards opens the achievements screen.
    /// </summary>
    public void ShowGameCenterViewController(GameCenterScreenType viewState, GameCenterTimeScope timeScope, string id)
    {
        switch (viewState)
        {
            case GameCenterScreenType.Leaderboards:
                GooglePlayManager.instance.ShowLeaderBoardById(id);
                break;
            case GameCenterScreenType.Achievements:
            default:
                GooglePlayManager.instance.ShowAchievementsUI();
                break;
        }
    }

    /// <summary>
    /// Intentionally empty; the arguments have no effect here.
    /// </summary>
    public void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge, bool showBannerForLocallyReceivedChallenge, bool showBannerForRemotelyCompletedChallenge)
    {
        // not available on Google
    }

    /// <summary>
    /// Does nothing, and OnChallengesLoaded is never raised by this class.
    /// </summary>
    public void LoadChallengesList()
    {
    }

    /// <summary>
    /// Not gated on authentication, unlike ReportAchievment; the outcome comes back through
    /// OnScoreSubmited as OnReportScoreFinished or OnReportScoreFailed.
    /// </summary>
    public void ReportScore(long score, string leaderboardId)
    {
        GooglePlayManager.instance.SubmitScoreById(leaderboardId, score);
    }

    public void RetrieveFriends()
    {
    }

    /// <summary>
    /// A null icon is replaced with a 1x1 texture so the plugin always receives a texture; the
    /// result arrives later through OnGiftResult.
    /// </summary>
    public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload = "")
    {
        if (icon == null)
        {
            icon = new Texture2D(1, 1);
        }

        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::SendGiftRequest ");
        GooglePlayManager.instance.SendGiftRequest(type, requestLifetimeDays, icon, description, playload);
    }

    /// <summary>
    /// Reports only ids already in the manager's players cache and silently skips the rest, so an
    /// empty array or an all-unknown array raises nothing. Each found id raises OnPlayerDataLoaded
    /// separately with a one-element list. loadProfileImages is ignored: a photo download starts
    /// whenever the player has a hi-res image URL.
    /// </summary>
    public void LoadPlayerData(string[] playerIdArray, bool loadProfileImages)
    {
        for (int i = 0; i < playerIdArray.Length; i++)
        {
            if (GooglePlayManager.instance.players.ContainsKey(playerIdArray[i]))
            {
                GooglePlayerTemplate player = GooglePlayManager.instance.players[playerIdArray[i]];
                OnLoadPlayerCompletedEvent(player, playerIdArray[i]);
            }
        }
    }

    /// <summary>
    /// The ids are only logged. The call reloads all leaderboards and always returns true, and
    /// completion is signalled by OnScoresForPlayerIdLoaded(null), after which GetScoresForPlayerId
    /// gives the actual score.
    /// </summary>
    public bool RetrieveScoresForPlayerId(string playerId, string leaderboardId)
    {
        MonoLog.LogWarning(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::RetrieveScoresForPlayerId PlayerId: " + playerId + " leaderBoardID: " + leaderboardId);
        GooglePlayManager.instance.LoadLeaderBoards();
        return true;
    }

    public bool RetrieveLeaderboards()
    {
        // Returns whatever the plugin reports for starting the load; the loaded data arrives
        // through OnLoadLeaderboardsEvent.
        bool result = GooglePlayManager.instance.LoadLeaderBoards();
        MonoLog.LogWarning(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::RetrieveLeaderboards " + result);
        return result;
    }

    public string PlayerIdentifier()
    {
        // Returns an empty string until the manager has a player object, for example before
        // sign-in.
        if (GooglePlayManager.instance.player != null)
        {
            return GooglePlayManager.instance.player.playerId;
        }

        return string.Empty;
    }

    public string PlayerAlias()
    {
        if (GooglePlayManager.instance.player != null)
        {
            return GooglePlayManager.instance.player.name;
        }

        return string.Empty;
    }

    public void ReportAchievment(string id)
    {
        // Unlike ReportScore, achievements are dropped with only a warning when not connected, so
        // they are not retried by this class.
        if (!IsPlayerAuthenticated())
        {
            MonoLog.LogWarning(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::ReportAchievment " + id + " failed. Player isn't Authenticated!");
            return;
        }

        MonoLog.Log(MonoLog.Channel.GameCenter,"GooglePlayStrategy_ANP::ReportAchievment " + id);
        GooglePlayManager.instance.UnlockAchievementById(id);
    }

    public void LoadProfilePhotoForLocalPlayer()
    {
        // Uses the same naming rule as OnLoadPlayerCompletedEvent and DownloadAndSave; for a
        // player id "ab:cd" the path is persistentDataPath/abcd.png. The event fires synchronously
        // and without checking that the file exists, and it needs the manager's player to be
        // non-null.
        OnProfilePhotoLoadedEvent(Path.Combine(Application.persistentDataPath, string.Format("{0}.png", GooglePlayManager.instance.player.playerId).Replace(":", string.Empty)));
    }

    #endregion

    #region Events

    void OnPlayerAuthenticatedEvent(string result)
    {
        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy::OnPlayerAuthenticatedEvent " + result);

        if (OnPlayerAuthenticated != null)
        {
            OnPlayerAuthenticated();
        }
    }

    void OnPlayerFailedToAuthenticateEvent(string result)
    {
        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy::OnPlayerFailedToAuthenticateEvent " + result);

        if (OnPlayerFailedToAuthenticate != null)
        {
            OnPlayerFailedToAuthenticate(result);
        }
    }

    /// <summary>
    /// Only the key is forwarded; the result dictionary is not read.
    /// </summary>
    void OnReportScoreFinishedEvent(string key, Dictionary<string, object> result)
    {
        if (OnReportScoreFinished != null)
        {
            OnReportScoreFinished(key);
        }
    }

    /// <summary>
    /// Raises exactly one of the two events, chosen by the success flag, each carrying the
    /// achievement id.
    /// </summary>
    void OnAchievmentUpdatedEvent(bool succes, string id)
    {
        if (succes && OnAchievmentUpdated != null)
        {
            OnAchievmentUpdated(id);
        }
        if (!succes && OnAchievmentUpdateFailed != null)
        {
            OnAchievmentUpdateFailed(id);
        }
    }

    void OnReportScoreFailedEvent(string key, string errorMsg)
    {
        if (OnReportScoreFailed != null)
        {
            // Listeners receive the key and message joined by a single space.
            OnReportScoreFailed(key + " " + errorMsg);
        }
    }

    void OnLoadLeaderboardsEvent(GooglePlayResult result)
    {
        // Success raises the scores event with null rather than a score list. A failure passes the
        // response code as the key and the plugin message as the error.
        if (result.isSuccess)
        {
            MonoLog.LogWarning(MonoLog.Channel.GameCenter, "GooglePlayStartegy::OnLoadLeaderboardsEvent");
            if (OnScoresForPlayerIdLoaded != null)
            {
                OnScoresForPlayerIdLoaded(null);
            }
        }
        else
        {
            OnLoadLeaderboardFailedEvent(result.response.ToString(), result.message);
        }
    }

    /// <summary>
    /// Reads from the plugin's already-loaded leaderboard for the all-time global collection, so it
    /// is meant to be called after OnScoresForPlayerIdLoaded has fired.
    /// </summary>
    public GCScore GetScoresForPlayerId(string playerID, string lbID)
    {
        GPLeaderBoard leaderBoard = GooglePlayManager.instance.GetLeaderBoard(lbID);
        GPScore score = leaderBoard.GetScoreByPlayerId(playerID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
        GCScore nScore = new GCScore(score);
        return nScore;
    }
    
    /// <summary>
    /// The key only appears in the log; listeners get just the message.
    /// </summary>
    void OnLoadLeaderboardFailedEvent(string key,string msgError)
    {
        MonoLog.LogError(MonoLog.Channel.GameCenter, "GooglePlayStartegy::OnLoadScoresFailedEvent " + msgError + " " + key);
        if(OnScoresForPlayerIdFailed != null)
        {
            OnScoresForPlayerIdFailed(msgError);
        }
    }

    /// <summary>
    /// Builds a single EndlessPlayer, using the player's name for both Alias and DisplayName, and
    /// points its photo at the cached-file path.
    /// </summary>
    void OnLoadPlayerCompletedEvent(GooglePlayerTemplate player, string key)
    {
        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy::OnLoadPlayerCompletedEvent " + key);

        List<EndlessPlayer> results = new List<EndlessPlayer>();
        EndlessPlayer currentPlayer = new EndlessPlayer();
        currentPlayer.Alias = player.name;
        currentPlayer.DisplayName = player.name;
        currentPlayer.PlayerId = player.playerId;
        currentPlayer.ProfilePhotoPath = Path.Combine(Application.persistentDataPath, string.Format("{0}.png", currentPlayer.PlayerId).Replace(":", string.Empty));

        // if player have avatar save it to the disk
        if (player.hiResImageUrl != null)
        {
            // The coroutine returns at its first yield when it downloads, so it has not finished
            // downloading or saving when LoadPhoto runs next.
            StartCoroutine(DownloadAndSave(player.hiResImageUrl, player.playerId));
        }

        // Runs in the same frame as the download start, so only a photo already cached on disk is
        // available here.
        currentPlayer.LoadPhoto();
        results.Add(currentPlayer);

        if (OnPlayerDataLoaded != null)
        {
            OnPlayerDataLoaded(results);
        }
    }

    void OnProfilePhotoLoadedEvent(string pathToImage)
    {
        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnProfilePhotoLoadedEvent " + pathToImage);

        if (OnProfilePhotoLoaded != null)
        {
            OnProfilePhotoLoaded(pathToImage);
        }
    }

    /// <summary>
    /// Maps the plugin's result to the success flag and achievement id used by
    /// OnAchievmentUpdatedEvent.
    /// </summary>
    void OnAchivementUpdated(GP_AchievementResult result)
    {
        if (result.isSuccess)
        {
            OnAchievmentUpdatedEvent(true, result.achievementId);
            MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnAchivementUpdated Success Id: " + result.achievementId + "\n status: " + result.message);
        }
        else
        {
            OnAchievmentUpdatedEvent(false, result.achievementId);
            MonoLog.LogError(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnAchivementUpdated Error status: " + result.message + " response " + result.response);
        }
    }

    /// <summary>
    /// Only logs; no event is raised for achievement loading.
    /// </summary>
    void OnAchievementLoaded(GooglePlayResult result)
    {
        if (result.isSuccess)
        {
            MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnAchievementLoaded Success ");
        }
        else
        {
            MonoLog.LogError(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnAchievementLoaded Error ");
        }
    }

    void OnScoreSubmited(GP_LeaderboardResult result)
    {
        if (result.isSuccess)
        {
            // On success the plugin message becomes the key passed to OnReportScoreFinished.
            OnReportScoreFinishedEvent(result.message, null);
        }
        else
        {
            OnReportScoreFailedEvent(result.response.ToString(), result.message);
        }
    }

    /// <summary>
    /// Only logs; score data is reached through the leaderboard load path instead.
    /// </summary>
    void OnScoreRequestReceived(GooglePlayResult result)
    {
        if (result.isSuccess)
        {
            MonoLog.LogWarning(MonoLog.Channel.GameCenter, "OnScoreRequestReceived Success " + result.response + " " + result.message);
        }
        else
        {
            MonoLog.LogError(MonoLog.Channel.GameCenter, "OnScoreRequestReceived Error " + result.response + " " + result.message);
        }
    }

    void OnPlayerDisconnected()
    {
        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnPlayerDisconnected ");
    }

    /// <summary>
    /// Authentication events are raised from OnConnectionResult, not here; this handler only asks
    /// the manager to load connected players.
    /// </summary>
    void OnPlayerConnected()
    {
        GooglePlayManager.instance.LoadConnectedPlayers();
    }

    void OnConnectionResult(GooglePlayConnectionResult result)
    {
        // The authenticated or failed event is raised before OnConnectionResultReceived, so
        // listeners of the raw result see the outcome already announced.
        if (result.IsSuccess)
        {
            MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnConnectionResult Success ");
            OnPlayerAuthenticatedEvent(result.code.ToString());
        }
        else
        {
            MonoLog.LogError(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnConnectionResult Error. Code: " + result.code);
			OnPlayerFailedToAuthenticateEvent(result.code.ToString());
        }

		if (OnConnectionResultReceived != null)
		{
		    OnConnectionResultReceived(result);
		}
    }

    void OnConnectionStateChangedEvent(GPConnectionState connectionState)
    {
        // Logs both the static current state and the state carried by the callback; only the
        // received state is forwarded.
        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnConnectionStateChanged Current State " + GooglePlayConnection.state + " received state " + connectionState);

        if (OnConnectionStateChanged != null)
        {
            OnConnectionStateChanged(connectionState);
        }
    }


    void OnGiftResultEvent(GooglePlayGiftRequestResult result)
    {
        // Listeners receive only the success flag; the result code appears only in the log.
        MonoLog.LogWarning(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnGiftResult " + result.isSuccess + " " + result.code);
        if (OnGiftResult != null)
        {
            OnGiftResult(result.isSuccess);
        }
    }

    /// <summary>
    /// Subscribed but empty, so friend-list loads have no effect.
    /// </summary>
    void OnFriendListLoaded(GooglePlayResult result)
    {
    }

    void OnPendingGiftsDetectedEvent(List<GPGameRequest> requests)
    {
        // The list is forwarded as received from the plugin.
        MonoLog.LogWarning(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnPendingGiftsDetected " + requests.Count);
        if (OnPendingGiftsDetected != null)
        {
            OnPendingGiftsDetected(requests);
        }
    }

    public void ShowGameGifts()
    {
        // Accepted gifts come back through OnGameRequestAcceptedEvent.
        GooglePlayManager.instance.ShowRequestsAccepDialog();
    }

    void OnGameRequestAcceptedEvent(List<GPGameRequest> gifts)
    {
        MonoLog.LogWarning(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnGameRequestAcceptedEvent, gift count = " + gifts.Count);
        if (OnGameRequestAccepted != null)
        {
            OnGameRequestAccepted(gifts);
        }
    }

    void OnAccsLoaded(List<string> accounts)
    {
        // Builds one log entry listing every account name on its own line.
        string logLabel = "Device contains following google accounts:\n";

        foreach (string acc in accounts)
        {
            logLabel += acc + "\n";
        }

        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnAccsLoaded " + logLabel);
    }

    void OnTokenLoaded(string token)
    {
        // Logs only whether a token arrived, never the token value.
        MonoLog.Log(MonoLog.Channel.GameCenter, "GooglePlayStrategy_ANP::OnTokenLoaded " + (string.IsNullOrEmpty(token) ? "empty" : "received"));
    }
    #endregion

    /// <summary>
    /// Saves a player's photo to persistentDataPath as a PNG, skipping the work when that file is
    /// already cached.
    /// </summary>
    IEnumerator DownloadAndSave(string url, string playerId)
    {
        MonoLog.Log(MonoLog.Channel.Store, "GooglePlayStrategy::DownloadAndSave " + url + " " + playerId);

        // create local string with chached image
        string imageFileName = string.Format("{0}.png", playerId).Replace(":", string.Empty);
        // Must match the folder and name that OnLoadPlayerCompletedEvent and
        // LoadProfilePhotoForLocalPlayer build, or the saved photo would not be found.
        string folderToSave = Application.persistentDataPath;

        if (IOSystem.IsFileExist(folderToSave, imageFileName))
        {
            yield break;
        }
        else
        {
            WWW www = new WWW(url);
            yield return www;

            // On a download error nothing is written, so a later call will try the download again.
            if (!string.IsNullOrEmpty(www.error))
            {
                MonoLog.LogError(MonoLog.Channel.Store, "GooglePlayStrategy::DownloadAndSave Error " + www.error);
                yield break;
            }
            else
            {
                MonoLog.LogWarning(MonoLog.Channel.Store, "GooglePlayStrategy::DownloadAndSave Save photo to " + folderToSave + "/" + imageFileName);

                // if file already exists, don't overwrite it
                if (IOSystem.IsFileExist(folderToSave, imageFileName))
                {
                    yield break;
                }

                // save in png format
                byte[] imgBytes = www.texture.EncodeToPNG();
                IOSystem.SaveToFile(Application.persistentDataPath, imageFileName, ref imgBytes, false);
            }
        }
    }
}
