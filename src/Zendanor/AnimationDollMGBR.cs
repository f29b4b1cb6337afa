/*
 * Doll moves in the balloon rush mini-game, played by
 * AnimationDollControllerExpansion.PlayMGBRAnimation.
 */
namespace Zendanor
{
    public enum AnimationDollMGBR
    {
        MGBRStand,
        MGBRUp,
        MGBRDown,
        MGBRGameOver
    }
}
