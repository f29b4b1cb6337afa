/*
 * Which icon an award icon holder or a doll badge draws.
 */
namespace Zendanor.Award
{
    public enum BonusIconEnum
    {
        NONE,
        DOLL,
        GARMENT,
        LOLA,
        MINIGAME,
        PUZZLE
    }
}
