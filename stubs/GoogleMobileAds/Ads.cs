// Stand-in for the ad service: an ad loads as soon as it is requested, and a loaded ad that is
// shown plays to its end at once and gives its reward.
using System.Collections.Generic;

public static class Ads
{
    public enum AdsType
    {
        banner,
        rewardVideo,
    }

    public delegate void AdsCallback(AdsType type, string argType = null, double argAmount = 0d);

    public static AdsCallback OnAdsLoaded;
    public static AdsCallback OnAdsFinished;

    private static readonly HashSet<AdsType> s_loaded = new HashSet<AdsType>();

    public static void RequestAds(AdsType type)
    {
        s_loaded.Add(type);
        OnAdsLoaded?.Invoke(type);
    }

    // An ad that is not loaded shows nothing; a shown one must be requested again.
    public static void ShowAds(AdsType type)
    {
        if (!s_loaded.Remove(type)) return;
        OnAdsFinished?.Invoke(type, "coin", 1d);
    }
}
