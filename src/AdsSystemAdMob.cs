/*
 * Wraps Google Mobile Ads as an AdsSystem_Base that offers a top banner and interstitials. The
 * first ShowTopBanner creates and loads the banner. Its loaded event marks it active, logs it and
 * calls ShowTopBanner again, which now calls Show. While showing, Update reloads the banner at the
 * interval from the parse settings. An interstitial is loaded on each request and shown from its
 * loaded event; failure and close are passed on to the base class.
 */
using UnityEngine;

public class AdsSystemAdMob : AdsSystem_Base
{
    /// <summary>
    /// Set at the start of CreateTopBanner, so a later ShowTopBanner calls Show instead of creating
    /// the banner again.
    /// </summary>
    bool TopBannerCreated;
    GoogleMobileAds.Api.BannerView TopBanner;

    GoogleMobileAds.Api.InterstitialAd InterstitialBanner;

    /// <summary>
    /// Seconds since the last show or reload, counted only while showing.
    /// </summary>
    float deltaTimerRefresh;

    public AdsSystemAdMob()
    {
        AllowTopBanner = true;
        AllowInterstitial = true;
        SystemName = "ADMOB";

        deltaTimerRefresh = 0;
    }

    public override void StartSession()
    {
        IsInitiate = true;
    }

    public override void CreateTopBanner()
    {
        TopBannerCreated = true;

        // The view and its handlers are created only once; later calls reuse it and just issue a
        // new load.
        if (TopBanner == null)
        {
            TopBanner = new GoogleMobileAds.Api.BannerView(Ads_Settings.ADMOB_BANNERS_ID, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);
            TopBanner.OnAdLoaded += OnLoadedAction;
            TopBanner.OnAdFailedToLoad += OnFailedLoadingAction;
        }

        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
            .AddKeyword("casino")
            .Build();
        TopBanner.LoadAd(request);
    }

    /// <summary>
    /// Resets the failure flag and the refresh timer. The first call creates and loads the banner,
    /// and its loaded event comes back here to show it.
    /// </summary>
    public override void ShowTopBanner()
    {
        IsFailed = false;
        IsShowing = true;
        deltaTimerRefresh = 0;

        if (!TopBannerCreated)
        {
            CreateTopBanner();
        }
        else
        {
            TopBanner.Show();
        }
    }

    public override void HideTopBanner(bool WithAnimation)
    {
        IsShowing = false;
        TopBanner.Hide();
    }

    public override void Update()
    {
        if (IsShowing)
        {
            deltaTimerRefresh += Time.deltaTime;

            // A parse value of 0 means the 30-second default. With a value of 45, a reload happens
            // once the timer reaches 45 s, and the timer then restarts.
            float RefreshTopBanner = 30;
            if (AdsSystem_Manager.Instance.Parse.AdMobRefreshTopBanner != 0)
            {
                RefreshTopBanner = AdsSystem_Manager.Instance.Parse.AdMobRefreshTopBanner;
            }

            if (deltaTimerRefresh >= RefreshTopBanner)
            {
                GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
                    .AddKeyword("casino")
                    .Build();
                TopBanner.LoadAd(request);

                deltaTimerRefresh = 0;
            }
        }
    }

    public override void ShowInterstitial(string BlockName)
    {
        // The interstitial and its three handlers are created once; every call loads again, and
        // the ad is shown only from the loaded event.
        if (InterstitialBanner == null)
        {
            InterstitialBanner = new GoogleMobileAds.Api.InterstitialAd(Ads_Settings.ADMOB_INTERSTISIALS_ID);
            InterstitialBanner.OnAdLoaded += OnInterstisialsLoaded;
            InterstitialBanner.OnAdFailedToLoad += OnInterstisialsFailed;
            InterstitialBanner.OnAdClosed += OnDismissInterstitial;
        }

        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
            .AddKeyword("casino")
            .Build();
        InterstitialBanner.LoadAd(request);
    }

    void OnLoadedAction(object sender, System.EventArgs args)
    {
        IsActive = true;

        AdsSystem_Manager.Instance.LogGATopBanner(SystemName, AdsSystem_Manager.EnumTypeGAAction.ShowAds);

        ShowTopBanner();
    }

    /// <summary>
    /// The failure is always recorded, but BannerTopFailed runs only while the banner is meant to
    /// be showing.
    /// </summary>
    void OnFailedLoadingAction(object sender, System.EventArgs args)
    {
        IsFailed = true;

        if (IsShowing == true)
        {
            IsActive = false;
            BannerTopFailed();
        }
    }

    void OnInterstisialsLoaded(object sender, System.EventArgs args)
    {
        AdsSystem_Manager.Instance.LogGAInterstitial(SystemName, AdsSystem_Manager.EnumTypeGAAction.ShowAds);
        InterstitialBanner.Show();
    }

    void OnInterstisialsFailed(object sender, System.EventArgs args)
    {
        InterstitialFailed();
    }

    /// <summary>
    /// A close is logged as a ClickAds action before the base class is told the interstitial was
    /// dismissed.
    /// </summary>
    void OnDismissInterstitial(object sender, System.EventArgs args)
    {
        AdsSystem_Manager.Instance.LogGAInterstitial(SystemName, AdsSystem_Manager.EnumTypeGAAction.ClickAds);
        InterstitialDismissed();
    }
}
