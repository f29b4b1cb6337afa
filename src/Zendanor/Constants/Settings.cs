/*
 * Compile-time game settings: a cap of ten lives, feature switches for shop, factory icon, doll
 * chooser, tasks, experience and debug HUD, gem and cookie gift amounts, an unlock level offset,
 * and app service identifiers.
 */
namespace Zendanor.Constants
{
    public class Settings
    {
        // Common Constants

        public const int LifeCountMax = 10;
        public const bool HAS_SHOP = false;
        public const bool HAS_FACTORY_ICON = false;
        public const bool HAS_DOLL_CHOOSER = false;
        public const bool HAS_TASKS = false;
        public const bool HAS_EXP = true;
        public const bool HAS_DEBUG_HUD = true;
        public const int UNLOCK_LEVEL_OFFSET = 1;

        public const int GIFT_GEMS_COUNT = 10;
        public const int GIFT_COOKIES_COUNT = 100;

        public const string APP_ID = "YOUR_APP_ID";
        public const int APP_SERVICE_ID = 247;
        public const string APP_API_KEY = "YOUR_API_KEY";
    }
}
