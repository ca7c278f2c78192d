/*
 * Adapts the StartApp SDK to the shared ad-system base as an interstitial-only source; every SDK
 * call is guarded to Android, so on other platforms showing does nothing.
 */
using UnityEngine;

public class AdsSystemStartApp : AdsSystem_Base
{


    public AdsSystemStartApp()
    {
        AllowTopBanner = false;
        AllowInterstitial = true;
        SystemName = "STARTAPP";

        if (Application.platform == RuntimePlatform.Android)
        {
            StartApp.StartAppWrapper.loadAd();
            StartApp.StartAppWrapper.init();
        }
    }

    public override void StartSession()
    {
        IsInitiate = true;
    }

    public override void ShowInterstitial(string BlockName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (AdsSystem_Manager.Instance != null)
            {
                // A successful show is logged and the next ad is preloaded; a failed one quits
                // when the game is exiting, otherwise flags failure and raises the base event.
                if (StartApp.StartAppWrapper.showAd())
                {
                    AdsSystem_Manager.Instance.LogGAInterstitial(SystemName, AdsSystem_Manager.EnumTypeGAAction.ShowAds);
                    StartApp.StartAppWrapper.loadAd();
                }
                else
                {
                    if (AdsSystem_Manager.Instance.IsExitGame)
                        Application.Quit();
                    IsFailed = true;
                    InterstitialFailed();
                }
            }
        }
    }
}
