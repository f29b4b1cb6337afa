/*
 * Doll moves in the wheel launch mini-game, played by
 * AnimationDollControllerExpansion.PlayMGWLAnimation.
 */
namespace Zendanor
{
    public enum AnimationDollMGWL
    {
        MGWLFlightBegin,
        MGWLFlightBomb,
        MGWLFLightPlane,
        MGWLGetOut
    }
}
