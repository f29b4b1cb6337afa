/*
 * Fixed experience amounts for doll and pet purchases, mini-game finishes and achievements, plus a
 * task-completion factor.
 */
namespace Zendanor.Constants
{
    public class ExperienceForPlayerLevel
    {
        public const int EXP_BUY_WEEK_DOLL = 100;
        public const int EXP_BUY_PET = 50;
        public const int EXP_BUY_AUCTION_DOLL = 500;
        public const int EXP_FINISH_MINI_GAME = 10;
        public const int EXP_MINI_GAME_ACHIEVMENT = 50;
        public const int FACTOR_COMPLETE_TASK = 10;
    }
}
