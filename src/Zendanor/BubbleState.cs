/*
 * Which bubble BubbleController is showing, if any.
 */
namespace Zendanor
{
    public enum BubbleState
    {
        NONE,
        TEXT,
        IMAGE
    }
}
