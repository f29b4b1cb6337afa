/*
 * Named weights and random picks for mini-game bonuses, plus a string name for each bonus type.
 * The four percentages sum to 100 and are read as consecutive bands on a 0 to 99 roll.
 */
using UnityEngine;

namespace MiniGames {
    public class BonusTypeUtils {
        public const int LIFE_PERCENTAGE        = 0;
        public const int GEM_PERCENTAGE         = 10;
        public const int TIME_PERCENTAGE        = 4;
        public const int COOKIE_PERCENTAGE      = 86;

        public static string BonusToString (BonusType b)
        {
            switch (b) {
                case BonusType.COOKIE:  return "cookie";
                case BonusType.GEM:     return "cookie";
                case BonusType.TIME:    return "time";
                case BonusType.LIFE:    return "life";
                default:                return string.Empty;
            }
        }
        
        public static BonusType RandomBonus()
        {
            // The bands are 0 to 85 for cookie, 86 to 95 for gem and 96 to 99 for time; life has
            // weight 0, so its band is empty.
            int rnd = Random.Range(0, 100);
            if ( rnd < COOKIE_PERCENTAGE )
                return BonusType.COOKIE;
            else if (rnd < COOKIE_PERCENTAGE + GEM_PERCENTAGE)
                return BonusType.GEM;
            else if (rnd < COOKIE_PERCENTAGE + GEM_PERCENTAGE + TIME_PERCENTAGE)
                return BonusType.TIME;
            else if (rnd < COOKIE_PERCENTAGE + GEM_PERCENTAGE + TIME_PERCENTAGE + LIFE_PERCENTAGE)
                return BonusType.LIFE;
            // Fallback for a roll past every band; with weights summing to 100, no roll reaches
            // it.
            return BonusType.COOKIE;
        }
        
        public static BonusType RandomBonusNoTime()
        {
            // The roll range shrinks by the time share to 0 to 95, so cookie takes 0 to 85 and gem
            // 86 to 95, keeping their relative odds.
            int rnd = Random.Range(0, 100 - TIME_PERCENTAGE);
            if ( rnd < COOKIE_PERCENTAGE )
                return BonusType.COOKIE;
            else if (rnd < COOKIE_PERCENTAGE + GEM_PERCENTAGE )
                return BonusType.GEM;
            else if (rnd < COOKIE_PERCENTAGE + GEM_PERCENTAGE + LIFE_PERCENTAGE)
                return BonusType.LIFE;
            return BonusType.COOKIE;
        }
    }
}
