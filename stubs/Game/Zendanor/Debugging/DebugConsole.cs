/*
 * Stand-in for the on-screen debug console. MonoLog sends it every message and also writes to the
 * engine's console itself, so the lines are passed on to the engine's console only while the
 * console is open (IsOpen), the way the overlay shows them only then.
 */
namespace Zendanor.Debugging
{
    public static class DebugConsole
    {
        public static bool IsOpen;

        public static void Log(string message)
        {
            if (IsOpen)
                UnityEngine.Debug.Log(message);
        }

        public static void LogWarning(string message)
        {
            if (IsOpen)
                UnityEngine.Debug.LogWarning(message);
        }

        public static void LogError(string message)
        {
            if (IsOpen)
                UnityEngine.Debug.LogError(message);
        }
    }
}
