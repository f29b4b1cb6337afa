// Stand-in for Unity's Application: scene loads through the engine stand-in, the data folder and the network switch.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>GAME_DATA_PATH names the persistent data folder; else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        /// <summary>GAME_NETWORK=1 says the network is there; without it the game runs offline.</summary>
        public static NetworkReachability internetReachability
        {
            // Reachability comes from the GAME_NETWORK variable here, and a reachable network is
            // reported as the local area network; Unity's player reports the device's real
            // connection, carrier data included.
            get { return Environment.GetEnvironmentVariable("GAME_NETWORK") == "1" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;
        public static bool isLoadingLevel { get { return Engine.pendingLoad != null; } }
        public static int levelCount { get { return Engine.sceneOrder.Count; } }

        public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
        public static void LoadLevel(int index) { Engine.QueueLoad(Engine.SceneName(index), false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.QueueLoad(Engine.SceneName(index), false); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, true); }

        /// <summary>
        /// These are fixed answers, unlike Unity, whose player reports its real play state, editor
        /// state, platform, version and bundle identifier.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static string bundleIdentifier { get { return "com.game.app"; } }

        /// <summary>
        /// Only logs the URL, where Unity would open it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Engine.Quit(); }
        public static event Action quitting;
        internal static void RaiseQuitting() { quitting?.Invoke(); }
    }
}
