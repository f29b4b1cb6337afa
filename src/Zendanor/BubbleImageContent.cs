/*
 * What an image bubble shows.
 */
namespace Zendanor
{
    public enum BubbleImageContent
    {
        COOKIES,
        GARMENT,
        MINI_GAME,
        PUZZLE_ELEMENT
    }
}
