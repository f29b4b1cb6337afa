/*
 * Look of one task cloud on the map GUI.
 */
namespace Zendanor
{
    public enum CloudItemState
    {
        EMPTY,
        HIDDEN,
        UNDONE,
        SELECTED,
        DONE
    }
}
