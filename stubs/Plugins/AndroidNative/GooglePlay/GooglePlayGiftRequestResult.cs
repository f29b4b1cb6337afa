// Stand-in for the Android native plug-in's gift request result.
public class GooglePlayGiftRequestResult
{
    public readonly int code;

    public GooglePlayGiftRequestResult(int code)
    {
        this.code = code;
    }

    public bool isSuccess { get { return code == GooglePlayResult.STATUS_OK; } }
}
