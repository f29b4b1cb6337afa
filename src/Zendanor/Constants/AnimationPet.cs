/*
 * Moves of a pet, played by AnimationPetController.PlayAnimation.
 */
namespace Zendanor.Constants
{
    public enum AnimationPet
    {
        IDLE,
        IDLE1,
        IDLE2,
        RUN,
        DROP,
        GAMEOVER,
        WIN
    }
}
