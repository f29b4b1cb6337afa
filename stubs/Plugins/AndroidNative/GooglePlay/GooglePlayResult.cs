// Stand-in for the Android native plug-in's Play Games call result: a status code (0 = OK) and a message.
public class GooglePlayResult
{
    public const int STATUS_OK = 0;
    public const int STATUS_NOT_CONNECTED = 4;

    public readonly int response;
    public readonly string message;

    public GooglePlayResult(int response, string message)
    {
        this.response = response;
        this.message = message;
    }

    public bool isSuccess { get { return response == STATUS_OK; } }
}
