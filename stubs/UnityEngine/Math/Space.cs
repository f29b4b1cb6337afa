// Stand-in for Unity's Space: whether a move or turn is along world axes or the object's own.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
