// Stand-in for the Chartboost ad network (no SDK here): see PlainAdsNetwork.
namespace CytaVan.Core.Ads
{
    public class ChartboostAds : PlainAdsNetwork
    {
    }
}
