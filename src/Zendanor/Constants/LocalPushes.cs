/*
 * Identifier strings grouped under LocalPushes, each with the LP_ prefix, covering lives, a sale,
 * twelve-hour reminders and a missed doll.
 */
namespace Zendanor.Constants
{ 
    public class LocalPushes
    {
        public const string ADD_ONE_LIFE = "LP_ADD_ONE_LIFE";
        public const string LIFE_IS_FULL = "LP_LIFE_IS_FULL";
        public const string START_SALE = "LP_START_SALE";
        public const string PASSED_12H = "LP_PASSED_12H";
        public const string PASSED_12H_NEED_COOKIES = "LP_PASSED_12H_NEED_COOKIES";
        public const string MISSED_DOLL = "LP_MISSED_DOLL";
    }
}
