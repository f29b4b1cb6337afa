// Stand-in for Unity Ads' show options and result (in Unity's order: Failed, Skipped, Finished).
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }
}
