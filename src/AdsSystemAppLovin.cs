/*
 * Wraps AppLovin as an AdsSystem_Base that offers only interstitials. ShowInterstitial preloads an
 * ad. The public AppLovingLoaded, AppLovingFailed and AppLovingDismissed methods are the entry
 * points for the SDK results: they show the ad, report a failure or report the dismissal.
 */
using UnityEngine;

public class AdsSystemAppLovin : AdsSystem_Base
{
    public GameObject AppLovinGameObject;

    public AdsSystemAppLovin()
    {
        AllowTopBanner = false;
        AllowInterstitial = true;
        SystemName = "APPLOVIN";
    }

    public override void StartSession()
    {
        // The manager flag makes the SDK start once even with several adapters; AppLovinGameObject
        // must be set first, because its name is registered as the listener.
        if (!IsInitiate && !AdsSystem_Manager.Instance.ApplovinIsInit)
        {
            AdsSystem_Manager.Instance.ApplovinIsInit = true;
            AppLovin.InitializeSdk();
            AppLovin.SetUnityAdListener(AppLovinGameObject.name);
        }
        IsInitiate = true;
    }

    public override void ShowInterstitial(string BlockName)
    {
        // IsShowing stays false until the load succeeds, so a failure reported after display is
        // ignored by AppLovingFailed.
        IsShowing = false;
        IsActive = true;
        AppLovin.PreloadInterstitial();
    }

    public void AppLovingLoaded()
    {
        IsShowing = true;
        AdsSystem_Manager.Instance.LogGAInterstitial(SystemName, AdsSystem_Manager.EnumTypeGAAction.ShowAds);
        AppLovin.ShowInterstitial();
    }

    public void AppLovingFailed()
    {
        if (!IsShowing)
        {
            IsFailed = true;
            InterstitialFailed();
        }
    }

    public void AppLovingDismissed()
    {
        AdsSystem_Manager.Instance.LogGAInterstitial(SystemName, AdsSystem_Manager.EnumTypeGAAction.ClickAds);
        InterstitialDismissed();
    }

    public void AppLovingShowVideoReward()
    {
        AppLovin.LoadRewardedInterstitial();
    }
}
