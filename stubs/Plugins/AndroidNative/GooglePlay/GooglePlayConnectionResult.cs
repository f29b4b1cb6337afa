// Stand-in for the Android native plug-in's connection result.
public enum GP_ConnectionResultCode { SUCCESS, CANCELED, NETWORK_ERROR }

public class GooglePlayConnectionResult
{
    public readonly GP_ConnectionResultCode code;

    public GooglePlayConnectionResult(GP_ConnectionResultCode code)
    {
        this.code = code;
    }

    public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }

    public override string ToString()
    {
        return "[GooglePlayConnectionResult " + code + "]";
    }
}
