// Stand-in for Unity's Time: game time advanced by the engine stand-in's frames.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - Engine.levelLoadTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Same as time in this stub, while Unity gives the time at which the latest fixed step
        /// began.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static int frameCount { get; internal set; }
    }
}
