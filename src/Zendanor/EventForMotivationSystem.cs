/*
 * Player activity reported to MotivationSystem.CheckActivity.
 */
namespace Zendanor
{
    public enum EventForMotivationSystem
    {
        PLAY_MINI_GAME
    }
}
