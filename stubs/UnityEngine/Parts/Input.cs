// Stand-in for Unity's Input: no tilt; the first touch (mouse button 0) and a key (Escape, the back key, or Space)
// come from the player's part that the start plays (Engine.Press, Engine.PressBack, Engine.PressKey), each on the
// frames that Unity gives it.
namespace UnityEngine
{
    public static class Input
    {
        internal static int mouseDownFrame = -1, mouseUpFrame = -1, keyDownFrame = -1, keyUpFrame = -1;
        internal static KeyCode pressedKey = KeyCode.Escape;

        public static Vector3 acceleration { get { return Vector3.zero; } }

        public static bool GetKeyDown(KeyCode key) { return key == pressedKey && keyDownFrame == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return key == pressedKey && keyUpFrame == Time.frameCount; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDownFrame == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUpFrame == Time.frameCount; }
    }

    public enum KeyCode { Escape = 27, Space = 32 }
}
