/*
 * Wraps Chartboost as an AdsSystem_Base that offers only interstitials. On the first StartSession
 * it subscribes to the SDK's static events. ShowInterstitial caches an ad at the default location,
 * and the first cache callback after the request shows it. A load failure before display is
 * reported to the base class, and a dismissal is logged and passed on.
 */
using UnityEngine;

public class AdsSystemChartboost : AdsSystem_Base
{
    /// <summary>
    /// Set once an ad is shown, so later cache callbacks for the same request don't show it again;
    /// cleared by each request.
    /// </summary>
    bool ShowedAds;

    public AdsSystemChartboost()
    {
        AllowTopBanner = false;
        AllowInterstitial = true;
        SystemName = "CHARTBOOST";
    }

    public override void StartSession()
    {
        // The SDK events are static, so subscribing only on the first start keeps handlers from
        // being added twice.
        if (!IsInitiate)
        {
            ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
            ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
            ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
        }
        IsInitiate = true;
        ShowedAds = false;
    }

    public override void ShowInterstitial(string BlockName)
    {
        IsShowing = false;
        IsActive = true;
        ShowedAds = false;
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
    }

    void didCacheInterstitial(ChartboostSDK.CBLocation location)
    {
        if (!ShowedAds)
        {
            IsShowing = true;

            ShowedAds = true;
            AdsSystem_Manager.Instance.LogGAInterstitial(SystemName, AdsSystem_Manager.EnumTypeGAAction.ShowAds);

            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        }
    }

    void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        // Failures that arrive after the ad is already showing don't set IsFailed or start the
        // fallback.
        if (!IsShowing)
        {
            IsFailed = true;
            InterstitialFailed();
        }
    }

    void didDismissInterstitial(ChartboostSDK.CBLocation location)
    {
        AdsSystem_Manager.Instance.LogGAInterstitial(SystemName, AdsSystem_Manager.EnumTypeGAAction.ClickAds);
        InterstitialDismissed();
    }
}
