/*
 * What the player gets for watching a rewarded ad; ad networks may pick a zone by it.
 */
namespace CytaVan.Core
{
    public enum RewardForAdsSee
    {
        Default,
        Cookies,
        Life,
        Prize,
        Gems
    }
}
