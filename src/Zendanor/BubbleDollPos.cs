/*
 * Side of the speech bubble the doll stands on.
 */
namespace Zendanor
{
    public enum BubbleDollPos
    {
        LEFT,
        RIGHT
    }
}
