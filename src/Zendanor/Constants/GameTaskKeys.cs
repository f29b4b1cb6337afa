/*
 * Kinds of game events a task can wait for. Task conditions store the name (keyName) in saves and
 * parse it back with Enum.Parse, so the names must not change.
 */
namespace Zendanor.Constants
{
    public enum GameTaskKeys
    {
        NONE,
        BUILD,
        BUILD_PUZZLE_ELEMENT,
        BUILD_FULL_PUZZLE,
        BUY_DOLL,
        BUY_GARMENT,
        BUY_ALL_GARMENTS,
        EQUIP_GARMENT,
        MINI_GAME
    }
}
