/*
 * Sits between the game and the Google Play Games strategy component, forwarding sign-in,
 * leaderboard, achievement, gift and challenge calls to it and turning its callbacks into this
 * class's own events or in-game actions. OnCreate attaches the strategy and subscribes to its
 * callbacks, so every public call depends on OnCreate having run, and OnDisable removes the same
 * handlers. The auto sign-in flag in the InsideDataController model is shared state:
 * AuthenticateLocalPlayer sets it, Start reads it, and the connection callbacks turn it on or off.
 * Achievement ids stay in a comma-separated PlayerPrefs list until the service confirms them, and
 * each new report resends that whole list. Calls that open a native screen raise IsPopupOpen, and
 * a coroutine clears it one second later.
 */
using Zendanor.Debugging;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Zendanor;
using MiniGames;

public class PlayContext : CytaVan.Core.MonoSingleton<PlayContext>
{
    // Strategy being used (looted from Design Pattern):
    private IPlayService _strategy;
    /// <summary>
    /// True from the moment a native screen is requested until ResetPopupTrigger clears it one
    /// second later.
    /// </summary>
    private bool isPopupOpen;
    public bool IsPopupOpen { 
        get {return isPopupOpen;} 
        private set {isPopupOpen = value;} 
    }

    /// <summary>
    /// Set in the Inspector and passed as the icon of every gift request.
    /// </summary>
    [SerializeField] Texture2D  googleIcon;
    /// <summary>
    /// Started by name through StartCoroutine(string), so renaming this method leaves the flag set
    /// for good; WaitForSeconds uses scaled time, so the reset stalls while Time.timeScale is zero.
    /// </summary>
    private IEnumerator ResetPopupTrigger ()
    {
        yield return new WaitForSeconds (1f);
        IsPopupOpen = false;
    }

    /// <summary>
    /// Each of these is re-raised from a strategy callback and null-checked before Invoke, so
    /// having no subscribers is harmless.
    /// </summary>
    public event Action<List<CytaVan.Domain.EndlessPlayer>>       OnPlayerDataLoaded;
    public event Action<string>                                 OnProfilePhotoLoaded;
    public event Action                                         OnPlayerAuthenticated;
    public event Action                                         OnScoresForPlayerIdLoaded;
    public event Action<List<CytaVan.Domain.GCChallenge>>         OnChallengesLoaded;
    public event Action<CytaVan.Domain.GCChallenge>               OnPlayerDidSelectChallenge;
    public event Action<bool>                                   OnGiftRequestSentSuccess;

    /// <summary>
    /// Must run before Start and before any public call, since all of them dereference _strategy.
    /// </summary>
    protected override void OnCreate()
    {
        _strategy = gameObject.AddComponent<GooglePlayStrategy_ANP>();

        // Subscribe GC messages
        _strategy.OnPlayerDataLoaded            += OnPlayerDataLoadedEvent;
        _strategy.OnProfilePhotoLoaded          += OnProfilePhotoLoadedEvent;
        _strategy.OnPlayerAuthenticated         += OnPlayerAuthenticatedEvent;
        _strategy.OnReportScoreFailed           += OnReportScoreFailedEvent;
        _strategy.OnReportScoreFinished         += OnReportScoreFinishedEvent;
        _strategy.OnRetrieveScoresFailed        += OnRetrieveScoresFailedEvent;
        _strategy.OnScoresForPlayerIdLoaded     += OnScoresForPlayerIdLoadedEvent;
        _strategy.OnGiftResult                  += OnGiftRequestSentSuccessEvent;
        _strategy.OnGameRequestAccepted         += OnGiftRequestAcceptedEvent;
        _strategy.OnPendingGiftsDetected        += OnPendingGiftsDetectedEvent;
        _strategy.OnAchievmentUpdated           += OnAchievmentUpdated;
        _strategy.OnAchievmentUpdateFailed      += OnAchievmentUpdateFailed;
        _strategy.OnConnectionResultReceived    += OnConnectionResult;
        _strategy.OnConnectionStateChanged      += OnConnectionStateChangedEvent;
        _strategy.OnPlayerDidSelectChallenge    += OnPlayerDidSelectChallengeEvent;
    }

    private void Start()
    {
        // Auto sign-in runs only when the stored flag is set; a manual AuthenticateLocalPlayer
        // raises it, and a cancelled login or a disconnected state lowers it.
        if(CytaVan.Core.MonoSingleton<InsideDataController>.Instance.insideDataModel.IsGamecenterAutoSignIn)
        {
            AuthenticateLocalPlayer();
        }
        else
        {
            MonoLog.LogWarning(MonoLog.Channel.GameCenter, "PlayContext::AuthenticateLocalPlayer SKIPPED, while auto sign in is turned off");
        }
    }

    private void OnDisable()
    {
        // Removes exactly the handlers added in OnCreate, one for one.
        _strategy.OnPlayerDataLoaded            -= OnPlayerDataLoadedEvent;
        _strategy.OnProfilePhotoLoaded          -= OnProfilePhotoLoadedEvent;
        _strategy.OnPlayerAuthenticated         -= OnPlayerAuthenticatedEvent;
        _strategy.OnReportScoreFailed           -= OnReportScoreFailedEvent;
        _strategy.OnReportScoreFinished         -= OnReportScoreFinishedEvent;
        _strategy.OnRetrieveScoresFailed        -= OnRetrieveScoresFailedEvent;
        _strategy.OnScoresForPlayerIdLoaded     -= OnScoresForPlayerIdLoadedEvent;
        _strategy.OnGiftResult                  -= OnGiftRequestSentSuccessEvent;
        _strategy.OnGameRequestAccepted         -= OnGiftRequestAcceptedEvent;
        _strategy.OnPendingGiftsDetected        -= OnPendingGiftsDetectedEvent;
        _strategy.OnAchievmentUpdated           -= OnAchievmentUpdated;
        _strategy.OnAchievmentUpdateFailed      -= OnAchievmentUpdateFailed;
        _strategy.OnConnectionResultReceived    -= OnConnectionResult;
        _strategy.OnConnectionStateChanged      -= OnConnectionStateChangedEvent;
        _strategy.OnPlayerDidSelectChallenge    -= OnPlayerDidSelectChallengeEvent;
    }

    private void OnPlayerAuthenticatedEvent()
    {
        // Banners for all three challenge kinds are enabled and leaderboards refreshed before
        // outside subscribers hear of the sign-in.
        ConfigureChallengeBanners(true, true, true);
        CytaVan.Core.GameUtils.UpdateLeaderboards();
        if(OnPlayerAuthenticated != null) OnPlayerAuthenticated.Invoke();
    }

    private void OnPlayerDataLoadedEvent(List<CytaVan.Domain.EndlessPlayer> playerData)
    {
        if(OnPlayerDataLoaded != null) OnPlayerDataLoaded.Invoke(playerData);
    }
    
    private void OnProfilePhotoLoadedEvent(string pathToPhoto)
    {
        if(OnProfilePhotoLoaded != null) OnProfilePhotoLoaded.Invoke(pathToPhoto);
    }
    
    // Authentication:
    public void AuthenticateLocalPlayer()     
    {
        // Setting the flag before the call means any explicit sign-in enables auto sign-in on
        // later launches, unless OnConnectionResult reports CANCELED or the state turns
        // DISCONNECTED.
        CytaVan.Core.MonoSingleton<InsideDataController>.Instance.insideDataModel.IsGamecenterAutoSignIn = true;
        _strategy.AuthenticateLocalPlayer();
    }
    
    // Retrieve leaderboards and achievements:
    public bool RetrieveLeaderboards()          {return _strategy.RetrieveLeaderboards();}
    
    public bool IsPlayerAuthenticated()         {return _strategy.IsPlayerAuthenticated();}
    
    public string PlayerAlias                   {get {return _strategy.PlayerAlias();}}
    
    string playerId;
    public string PlayerId                      {
        get
        { 
            // A null or empty answer from the strategy is not kept, so the strategy is asked again
            // on each read until it returns a non-empty id; after that the cached id is returned.
            if (String.IsNullOrEmpty (playerId))
            {
                playerId                = _strategy.PlayerIdentifier();
            }
            return playerId;
        }
    }

    // ------------------------------------------------
    // -------------- Achievments ---------------------
    // ------------------------------------------------
    
    public void ReportAchievment(string id)
    {
        // Previously pending ids are resent first, then this id is added to the pending list and
        // sent at once.
        SendPendingAchievments (true, id);
    }
    
    /// <summary>
    /// Reads the pending list, resends every entry, appends each id in currents, sends those too
    /// when sendCurrent is true, writes the list back and returns its new length. Example: stored
    /// "a,b" and a call with "c" sends a, b and c, stores "a,b,c" and returns 3. Ids leave the list
    /// only through OnAchievmentUpdated.
    /// </summary>
    private int SendPendingAchievments (bool sendCurrent, params string[] currents)
    {
        List<string> unprocessed = null;
        string str = PlayerPrefs.GetString ("GC_UNPROCESSED_ACHIEVMENTS", string.Empty);
        if (!String.IsNullOrEmpty (str))
        {
            // The stored string is split on commas into one entry per id, so "a" gives a
            // single-entry list and "a,b" gives two.
            unprocessed = new List<string>(str.Split (new char[] { ',' }));
        }
        else
        {
            unprocessed = new List<string>();
        }
        //first loop to resend
        foreach (string id in unprocessed)
        {
            _strategy.ReportAchievment(id);
        }
        //second loop to add new id
        if ((currents != null || currents.Length > 0))
        {
            foreach (string current in currents)
            {
                unprocessed.Add (current);
                if(sendCurrent)
                {
                    _strategy.ReportAchievment (current);
                }
            }
            
            // The list is rejoined with commas to match the format that OnAchievmentUpdated edits.
            string newList = string.Join(",", unprocessed.ToArray());
            PlayerPrefs.SetString("GC_UNPROCESSED_ACHIEVMENTS", newList);
            MonoLog.LogWarning (MonoLog.Channel.GameCenter, "PlayContext :: SendPendingAchievments. Pending achievments = "+newList);
        }
        return unprocessed.Count;
    }
    
    // ------------------------------------------------
    // -------------- Achievments End -----------------
    // ------------------------------------------------
    
    public void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge, bool showBannerForLocallyReceivedChallenge, bool showBannerForRemotelyCompletedChallenge)  {_strategy.ConfigureChallengeBanners(showBannerForLocallyCompletedChallenge, showBannerForLocallyReceivedChallenge, showBannerForRemotelyCompletedChallenge);}
    
    // Player data, photos:
    public void LoadPlayerData(string[] playerIdArray, bool loadProfileImages)  {_strategy.LoadPlayerData(playerIdArray, loadProfileImages);}

    public void LoadProfilePhotoForLocalPlayer()                                {_strategy.LoadProfilePhotoForLocalPlayer();}
    
    public void ShowGameCenterViewController() { ShowGameCenterViewController(CytaVan.Domain.GameCenterScreenType.Achievements, CytaVan.Domain.GameCenterTimeScope.AllTime, null); }

    public void ShowGameCenterViewController(CytaVan.Domain.GameCenterScreenType viewState, CytaVan.Domain.GameCenterTimeScope timeScope, string leaderboardId) {
        // The flag is raised before the native screen opens, so it is already true while that
        // screen is coming up.
        IsPopupOpen = true;
        StartCoroutine("ResetPopupTrigger");
        _strategy.ShowGameCenterViewController(viewState, timeScope, leaderboardId);
    }
    
    public void ReportScore(long score, string leaderboardId)                   {_strategy.ReportScore(score, leaderboardId);}

    public void GetFriends()                                                    {_strategy.RetrieveFriends();}
   
	public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, string description, string playload = "") {
        // The result arrives later through the strategy's OnGiftResult and is re-raised as
        // OnGiftRequestSentSuccess.
        IsPopupOpen = true;
        StartCoroutine("ResetPopupTrigger");
        var icon = googleIcon;
        _strategy.SendGiftRequest(type, requestLifetimeDays, icon, description, playload); 
    }

    //Show launch activity for Android API levels below 21
    public void ShowGameGifts() {
        int apiLevel = CytaVan.Core.GameUtils.GetAPILevel();
        // Below API level 21 the gift screen is shown and the popup flag raised; from 21 up only
        // the log line below runs.
        if (apiLevel < 21)
        {
            IsPopupOpen = true;
            StartCoroutine("ResetPopupTrigger");
            _strategy.ShowGameGifts();
        }
        MonoLog.LogWarning(MonoLog.Channel.Core,"ShowGameGifts Android API level "+ apiLevel);
    }
    
    #region IO_Public
    public void ShowPlayServiceExample()        {Application.LoadLevel("PlayServiceExample");}
    #endregion

    #region IO_Events
    private void OnReportScoreFailedEvent(string message)       {MonoLog.Log(MonoLog.Channel.GameCenter, "PlayContext::OnReportScoreFailedEvent "+message);}
    
    private void OnReportScoreFinishedEvent(string message)     {MonoLog.Log(MonoLog.Channel.GameCenter, "PlayContext::OnReportScoreFinishedEvent "+message);}

    private void OnRetrieveScoresFailedEvent(string message)    {MonoLog.Log(MonoLog.Channel.GameCenter, "PlayContext::OnRetrieveScoresFailedEvent "+message);}
    
    private void OnScoresForPlayerIdLoadedEvent(List<CytaVan.Domain.GCScore> scores)
    {
        MonoLog.Log(MonoLog.Channel.GameCenter, "PlayContext::OnScoresForPlayerIdLoadedEvent");
        if(OnScoresForPlayerIdLoaded != null) OnScoresForPlayerIdLoaded.Invoke();
    }
    
    public CytaVan.Domain.GCScore GetLeaderboardScores(string lbID)
    {
        // Goes through the PlayerId property, so the first call may also fetch the player id from
        // the strategy.
        CytaVan.Domain.GCScore sc = _strategy.GetScoresForPlayerId(PlayerId, lbID);
        return sc;
    }

    #endregion
    
	private void OnGiftRequestSentSuccessEvent(bool success) {
		if(OnGiftRequestSentSuccess != null) OnGiftRequestSentSuccess.Invoke(success);
	}
	
	private void OnGiftRequestAcceptedEvent(List<GPGameRequest> gifts) {
        MonoLog.Log(MonoLog.Channel.GameCenter, "PlayContext::OnGiftRequestAcceptedEvent count "+gifts.Count); 
        // Grants 100 cookies per accepted batch, whatever the number of gifts in the list: three
        // gifts in one callback still give 100.
        CytaVan.Core.MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie(100);
    }

    private void OnPendingGiftsDetectedEvent(List<GPGameRequest> gifts) {
        MonoLog.Log(MonoLog.Channel.GameCenter, "PlayContext::OnPendingGiftsDetectedEvent count "+gifts.Count);
        // Opening the gift screen still passes through the API level check in ShowGameGifts.
        if(gifts.Count > 0) ShowGameGifts();
    }

    private void OnPlayerDidSelectChallengeEvent(CytaVan.Domain.GCChallenge gcChallenge)
    {
        MonoLog.Log(MonoLog.Channel.GameCenter, "OnPlayerDidSelectChallengeEvent\n" + gcChallenge.ToString());
        // Handling is deferred to a coroutine so the TutorialController has a little time to
        // appear and initialise first.
        StartCoroutine(OnPlayerDidSelectChallengeAsync(gcChallenge));
    }

    void OnPlayerDidSelectChallengeLogic(CytaVan.Domain.GCChallenge gcChallenge)
    {
        // Drops the challenge when no TutorialController exists or it has not initialised yet, and
        // also while a tutorial runs without isEnableGetChallenge.
        TutorialController tc = GameObject.FindObjectOfType<TutorialController>();
        if (tc != null && tc.didInit)
        {
            if(tc.isTutorial && (!tc.isEnableGetChallenge))
            {
                MonoLog.LogWarning(MonoLog.Channel.GameCenter, "OnPlayerDidSelectChallengeEvent passed in Tutorial");
                return;
            }
        }
        else
        {
            return;
        }

        // The challenge's leaderboard category picks the mini-game, so a challenge without a score
        // cannot be routed.
        if (gcChallenge.Score == null)
        {
            MonoLog.LogWarning(MonoLog.Channel.GameCenter, "OnPlayerDidSelectChallengeEvent Score is null");
            return;
        }

        MiniGameEnum id;
        id = MiniGameEnumUtils.LeaderboardGoogleToGame(gcChallenge.Score.Category);
        // A category that maps to MiniGameEnum.NONE still launches a game, mini-game 3, after the
        // warning is logged.
        if (id != MiniGameEnum.NONE)
        {
            MiniGamesController.Instance.ExecuteMiniGame((int)id);
        }
        else
        {
            MonoLog.LogWarning(MonoLog.Channel.GameCenter, "OnPlayerDidSelectChallengeEvent failed to luanch minigame. challenge = " + gcChallenge.Id);
            MiniGamesController.Instance.ExecuteMiniGame(3);
        }
    }
    private IEnumerator OnPlayerDidSelectChallengeAsync(CytaVan.Domain.GCChallenge gcChallenge)
    {
        // Waits up to 0.5 seconds of scaled frame time, roughly 30 frames at 60 fps, for a
        // TutorialController that exists and has didInit set.
        float Timeout = 0.5f;
        TutorialController tc = GameObject.FindObjectOfType<TutorialController>();
        while( ( tc == null || (tc != null && tc.didInit) == false ) && Timeout > 0)
        {
            yield return 0;
            // The scene is searched again only while no controller has been found; once one is
            // found, that same instance is polled each frame for didInit.
            if (tc == null)
            {
                tc = GameObject.FindObjectOfType<TutorialController>();
            }
            Timeout -= Time.deltaTime;
        }

        // Runs even after a timeout, and the logic then does its own checks, dropping the
        // challenge if the tutorial is still not ready.
        OnPlayerDidSelectChallengeLogic(gcChallenge);
    }

    private void OnAchievmentUpdated (string id)
    {
        MonoLog.Log (MonoLog.Channel.GameCenter, "PlayContext::OnAchievmentUpdated, id "+id);
        // The entries equal to the confirmed id are cut out of the stored list. Example: "a,b,c"
        // with id "b" becomes "a,c"; an id that only contains it, such as "b0", stays.
        string str = PlayerPrefs.GetString ("GC_UNPROCESSED_ACHIEVMENTS", string.Empty);
        // An id that is not in the list leaves the stored list unchanged.
        if (!str.Contains (id))
        {
            MonoLog.LogWarning (MonoLog.Channel.GameCenter,"PlayContext:: AchievmentUpdated but unsent achievments list doesn't contain it id "+ id + ", list " + str);
            return;
        }
        
        str = string.Join(",", Array.FindAll(str.Split(','), entry => entry != id));
        // An empty result skips the comma clean-up and is stored as an empty string, which
        // SendPendingAchievments reads as an empty list.
        if(str.Length > 0)
        {
            str = str.Replace(",,",",");
            str = str.Trim(new Char[] { ',' });
        }
            
        PlayerPrefs.SetString ("GC_UNPROCESSED_ACHIEVMENTS", str);
        MonoLog.Log (MonoLog.Channel.GameCenter, "PlayContext :: OnAchievmentUpdated. Pending achievments = "+str);
    }

    private void OnAchievmentUpdateFailed (string id)
    {
        // Only logged; the id stays in the pending list, so the next ReportAchievment resends it.
        MonoLog.LogWarning (MonoLog.Channel.GameCenter, "PlayContext::OnAchievmentUpdateFailed id "+id);
    }

    private void OnConnectionResult(GooglePlayConnectionResult result)
    {
        switch (result.code) 
        {
        // CANCELED turns auto sign-in off, so Start will not start a sign-in on the next launch.
        case(GP_ConnectionResultCode.CANCELED):
            {
                //Сlosed popup with login, obviously player rejected sign in. 
                CytaVan.Core.MonoSingleton<InsideDataController>.Instance.insideDataModel.IsGamecenterAutoSignIn = false;
                MonoLog.LogWarning (MonoLog.Channel.GameCenter, "PlayContext::OnConnectionResult CANCELED. Turn off auto sign in");
                break;
            }
        default:
            {
                // Any other result is only logged and leaves the auto sign-in flag as it was.
                MonoLog.LogWarning (MonoLog.Channel.GameCenter, "PlayContext::OnConnectionResult "+ result.ToString());
                break;
            }
        }
    }

    /// <summary>
    /// Every state change rewrites the auto sign-in flag: DISCONNECTED turns it off and any other
    /// state turns it on.
    /// </summary>
    private void OnConnectionStateChangedEvent(GPConnectionState connectionState)
    {
        switch (connectionState) 
        {
        case(GPConnectionState.STATE_DISCONNECTED):
            {
                //Google play didn't disconnect automatically last time (silent auto sign in never finished successfully or never been called) Player had to sign in manualy.
                    CytaVan.Core.MonoSingleton<InsideDataController>.Instance.insideDataModel.IsGamecenterAutoSignIn = false;
                MonoLog.LogWarning (MonoLog.Channel.GameCenter, "PlayContext::OnConnectionStateChangedEvent STATE_DISCONNECTED. Turn off auto sign in");
                break;
            }
        default:
            {
                //Google play disconnected silently during last session -> try to silent sign in next enable time.
                    CytaVan.Core.MonoSingleton<InsideDataController>.Instance.insideDataModel.IsGamecenterAutoSignIn = true;
                break;
            }
        }
    }
}
