// Stand-in for Unity Ads: ads are ready once initialized, and each one shown is watched to the end.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool _initialized;

        public static bool isSupported { get { return true; } }
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
            _initialized = true;
        }

        public static bool isReady(string zoneId)
        {
            return _initialized;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            ShowResult result = _initialized ? ShowResult.Finished : ShowResult.Failed;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
