// Stand-in for Unity's Input: no keys, no mouse buttons and no tilt; a tap is a call to the game's handler.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 acceleration { get { return Vector3.zero; } }

        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public enum KeyCode { Escape = 27, Space = 32 }
}
