// Stand-in for Google's mobile ads (no SDK here): see PlainAdsNetwork.
namespace CytaVan.Core.Ads
{
    public class GoogleAds : PlainAdsNetwork
    {
    }
}
