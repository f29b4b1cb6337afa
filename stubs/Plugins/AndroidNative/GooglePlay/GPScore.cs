// Stand-in for the Android native plug-in's leaderboard score.
public enum GPBoardTimeSpan { ALL_TIME }

/// <summary>
/// Play Games also ranks friends; not here.
/// </summary>
public enum GPCollectionType { GLOBAL }

public class GPScore
{
    public readonly string playerId;
    public readonly string leaderboardId;
    public long score;
    public int rank;

    public GPScore(string playerId, string leaderboardId, long score)
    {
        this.playerId = playerId;
        this.leaderboardId = leaderboardId;
        this.score = score;
    }
}
