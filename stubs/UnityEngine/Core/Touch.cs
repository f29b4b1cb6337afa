// The engine stand-in's side of the player's touches (not a Unity API): what the start delivers between frames
// reaches the game on the next frame, as Unity's input does.
namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>The object under the finger while a touch is delivered: a ray cast then hits its collider.</summary>
        public static GameObject Touched { get; set; }

        /// <summary>The first touch goes down (true) or up (false) on the next frame.</summary>
        public static void Press(bool down)
        {
            if (down) Input.mouseDownFrame = Time.frameCount + 1;
            else Input.mouseUpFrame = Time.frameCount + 1;
        }

        /// <summary>The phone's back button: down on the next frame, up on the frame after.</summary>
        public static void PressBack() { PressKey(KeyCode.Escape); }

        /// <summary>A key, as the editor's keyboard gives one: down on the next frame, up on the frame after.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pressedKey = key;
            Input.keyDownFrame = Time.frameCount + 1;
            Input.keyUpFrame = Time.frameCount + 2;
        }
    }
}
