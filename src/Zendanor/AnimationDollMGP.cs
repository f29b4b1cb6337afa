/*
 * Doll moves in the pancakes mini-game, played by AnimationDollControllerExpansion.PlayMGPAnimation.
 */
namespace Zendanor
{
    public enum AnimationDollMGP
    {
        MGPIdle,
        MGPCaress,
        MGPDance,
        MGPThrow
    }
}
