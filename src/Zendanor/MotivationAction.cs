/*
 * What the motivation system suggests to the player; NONE suggests nothing.
 */
namespace Zendanor
{
    public enum MotivationAction
    {
        NONE,
        BUY_DOLL,
        BUY_GARMENT,
        BUY_PUZZLE_ELEMENT,
        EQUIP_GARMENT,
        PLAY_MINI_GAME
    }
}
