// Stand-in for Unity's immediate-mode GUI used by debug tools: nothing is drawn and nothing is clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
        public static string TextField(Rect position, string text) { return text; }
    }
}
