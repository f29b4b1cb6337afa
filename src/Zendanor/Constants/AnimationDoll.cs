/*
 * Map moves of a doll, played by AnimationDollController.PlayAnimation. PlayRandomAnimation picks a
 * name from this list except the last one.
 */
namespace Zendanor.Constants
{
    public enum AnimationDoll
    {
        IDLE,
        IDLE1,
        WAVEHAND,
        RUN,
        RUNBALLET,
        WIN,
        GAMEOVER,
        BOW,
        LOOKAROUND,
        LOOKDRESS,
        WHIRL,
        SAD,
        THINKING,
        CALL,
        FLIRT
    }
}
