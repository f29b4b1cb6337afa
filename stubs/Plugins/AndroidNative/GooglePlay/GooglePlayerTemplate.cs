// Stand-in for the Android native plug-in's player record.
public class GooglePlayerTemplate
{
    public readonly string playerId;
    public readonly string name;
    public readonly string hiResImageUrl;

    public GooglePlayerTemplate(string playerId, string name, string hiResImageUrl)
    {
        this.playerId = playerId;
        this.name = name;
        this.hiResImageUrl = hiResImageUrl;
    }
}
