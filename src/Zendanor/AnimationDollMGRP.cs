/*
 * Doll moves in the pet rescue mini-game, played by
 * AnimationDollControllerExpansion.PlayMGRPAnimation.
 */
namespace Zendanor
{
    public enum AnimationDollMGRP
    {
        MGRPIdle,
        MGRPFacePalm,
        MGRPTurn
    }
}
