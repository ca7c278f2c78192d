/*
 * Common state and no-op virtual hooks shared by the ad sources; subclasses override only the
 * banner or interstitial calls they support and report failures through the protected helpers,
 * which raise events carrying TypeName.
 */
using UnityEngine;
using System;

public class AdsSystem_Base
{
    public string SystemName;

    public bool AllowTopBanner;
    public bool AllowInterstitial;

    public bool IsActive;
    public bool IsInitiate;
    public bool IsShowing;
    public bool IsFailed;
    public bool IsDismissed;


    public string TypeName;

    public event Action<string> OnBannerTopFailed;
    public event Action<string> OnInterstitialFailed;


    public virtual void StartSession()
    {

    }

    public virtual void CreateTopBanner()
    {
    }

    public virtual void ShowTopBanner()
    {
    }

    public virtual void HideTopBanner(bool WithAnimation)
    {
    }

    protected void BannerTopFailed()
    {
        if (OnBannerTopFailed != null)
            OnBannerTopFailed(TypeName);
    }

    public virtual void ShowInterstitial(string BlockName)
    {
    }

    public virtual void HideInterstitial()
    {
    }

    protected void InterstitialFailed()
    {
        if (OnInterstitialFailed != null)
             OnInterstitialFailed(TypeName);
    }

    protected void InterstitialDismissed()
    {
        IsDismissed = true;
        // Dismissing an interstitial while the manager is in exit mode closes the application, so
        // an exit ad can be shown before quitting.
        if (AdsSystem_Manager.Instance!=null && AdsSystem_Manager.Instance.IsExitGame)
            Application.Quit();
    }

    public virtual void Update()
    {

    }
}
