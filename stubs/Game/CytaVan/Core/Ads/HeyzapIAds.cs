// Stand-in for the Heyzap ad network (no SDK here): see PlainAdsNetwork.
namespace CytaVan.Core.Ads
{
    public class HeyzapIAds : PlainAdsNetwork
    {
    }
}
