/*
 * How a shown ad ended. The values match the ad SDK's ShowResult (UnityIAds casts one to the
 * other). Global, so every caller sees it without a using.
 */
public enum AdsShowResult
{
    Failed = 0,
    Skipped = 1,
    Finished = 2
}
