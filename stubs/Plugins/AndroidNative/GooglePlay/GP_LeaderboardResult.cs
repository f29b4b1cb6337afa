// Stand-in for the Android native plug-in's leaderboard result.
public class GP_LeaderboardResult : GooglePlayResult
{
    public GP_LeaderboardResult(int response, string message) : base(response, message)
    {
    }
}
