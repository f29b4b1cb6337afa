/*
 * Whether a mini-game building on the map is locked or open.
 */
namespace Zendanor
{
    public enum StateMGMapItem
    {
        LOCK,
        UNLOCK
    }
}
