/*
 * Kinds of prize a reward box or chest can give. AwardIconHolder gets one back from an int.
 */
namespace Zendanor.Award
{
    public enum MainGameAwardEnum
    {
        NONE,
        COOKIES,
        CRYSTALS,
        LIFE,
        DOLL,
        GARMENT_FOR_BUYED_DOLL,
        GARMENT_FOR_NON_BUYED_DOLL,
        GARMENT_FOR_TARGET_DOLL,
        PUZZLE_ELEMENT,
        MINIGAMEBONUS
    }
}
