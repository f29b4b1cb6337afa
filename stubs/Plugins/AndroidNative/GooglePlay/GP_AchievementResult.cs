// Stand-in for the Android native plug-in's achievement result.
public class GP_AchievementResult : GooglePlayResult
{
    public readonly string achievementId;

    public GP_AchievementResult(string achievementId, int response, string message) : base(response, message)
    {
        this.achievementId = achievementId;
    }
}
