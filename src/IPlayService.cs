/*
 * A games service (sign-in, leaderboards, achievements, gifts) as PlayContext uses it. Most
 * results come back later through the events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Domain;

public interface IPlayService
{
    event Action OnPlayerAuthenticated;
    event Action<GPConnectionState> OnConnectionStateChanged;
    event Action<GooglePlayConnectionResult> OnConnectionResultReceived;
    event Action<List<EndlessPlayer>> OnPlayerDataLoaded;
    event Action<List<GCScore>> OnScoresForPlayerIdLoaded;
    /// <summary>
    /// The profile photo arrives as a string, not as a texture.
    /// </summary>
    event Action<string> OnProfilePhotoLoaded;
    event Action<string> OnReportScoreFailed;
    event Action<string> OnReportScoreFinished;
    event Action<string> OnRetrieveScoresFailed;
    event Action<GCChallenge> OnPlayerDidSelectChallenge;
    event Action<bool> OnGiftResult;
    event Action<List<GPGameRequest>> OnGameRequestAccepted;
    event Action<List<GPGameRequest>> OnPendingGiftsDetected;
    /// <summary>
    /// The achievement events keep the spelling "Achievment", and an implementation must match it
    /// exactly to compile.
    /// </summary>
    event Action<string> OnAchievmentUpdated;
    event Action<string> OnAchievmentUpdateFailed;

    void AuthenticateLocalPlayer();
    bool IsPlayerAuthenticated();
    string PlayerIdentifier();
    string PlayerAlias();
    bool RetrieveLeaderboards();
    /// <summary>
    /// score is a long, so callers holding an int widen it with no loss.
    /// </summary>
    void ReportScore(long score, string leaderboardId);
    /// <summary>
    /// Answers at once with one GCScore, whereas OnScoresForPlayerIdLoaded carries a list.
    /// </summary>
    GCScore GetScoresForPlayerId(string playerID, string lbID);
    void ReportAchievment(string id);
    void ConfigureChallengeBanners(bool showBannerForLocallyCompletedChallenge, bool showBannerForLocallyReceivedChallenge, bool showBannerForRemotelyCompletedChallenge);
    void LoadPlayerData(string[] playerIdArray, bool loadProfileImages);
    void LoadProfilePhotoForLocalPlayer();
    /// <summary>
    /// GameCenterTimeScope names only AllTime, so that is the one scope a caller can name;
    /// GameCenterScreenType chooses leaderboards or achievements.
    /// </summary>
    void ShowGameCenterViewController(GameCenterScreenType viewState, GameCenterTimeScope timeScope, string id);
    void RetrieveFriends();
    /// <summary>
    /// GameUtils.SendGift passes 7 as the lifetime to PlayContext's three-argument SendGiftRequest,
    /// which has no icon or payload parameter.
    /// </summary>
    void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload);
    void ShowGameGifts();
}
