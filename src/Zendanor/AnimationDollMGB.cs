/*
 * Doll moves in the ball mini-game, played by AnimationDollControllerExpansion.PlayMGBAnimation.
 */
namespace Zendanor
{
    public enum AnimationDollMGB
    {
        MGBIdle,
        MGBKickUp,
        MGBKickMiddle,
        MGBKickDown
    }
}
