/*
 * The ad manager singleton on the manager object (with AdsSystem_ManagerParse beside it).
 * InitSystem makes one system per ad network; InitAdsData builds one slot per place from the parsed
 * list, its systems in priority order. A system that fails moves its place on to the next system;
 * an interstitial place gives up for this show once each of its systems has failed (the exit place
 * then quits the game).
 * It also relays the cross-game and cross-company banners to the scene's AdsSceneManager through
 * events, and writes the analytics events to the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdsSystem_Manager : MonoBehaviour
{
    public enum EnumPlaceInterstitial { StartGame, BackToMainMenu, StartGamePlay, WinFreeGame, WinBonusGame, ExitGame };
    public enum EnumTypeGAAction { ShowAds, ClickAds };

    public static AdsSystem_Manager Instance { get; private set; }

    public AdsSystem_ManagerParse Parse;

    public List<AdsCacheTypeAdsRec> AdsCacheList;   // one slot per place
    public AdsSystemCrossGame CrossCompany;         // made when the ad data is loaded

    public bool IsCrossCompanyActive;
    public bool CurrentModeManualRefreshCrossGame;
    public bool IsExitGame;
    public bool ApplovinIsInit;

    public event Action OnNeedLoadNextScene;
    public event Action<AdsSystemCrossGame, Texture2D, Texture2D> OnShowCrossGameBanner;
    public event Action<float> OnHideCrossGameBanner;
    public event Action<AdsSystemCrossGame, Texture2D, Texture2D> OnShowCrossCompany;
    public event Action<float> OnHideCrossCompany;

    List<AdsSystem_Base> AdsSystemList;             // one system per network name

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        Parse = GetComponent<AdsSystem_ManagerParse>();
    }

    public void InitSystem()
    {
        AdsSystemList = new List<AdsSystem_Base>();

        AddAdsSystem(new AdsSystemAdMob());

        // AppLovin sends its events to this object's AppLovinController
        AdsSystemAppLovin AppLovinSystem = new AdsSystemAppLovin();
        AppLovinSystem.AppLovinGameObject = gameObject;
        GetComponent<AppLovinController>().LinkAdsSystem(AppLovinSystem);
        AddAdsSystem(AppLovinSystem);

        AddAdsSystem(new AdsSystemChartboost());
        AddAdsSystem(new AdsSystemStartApp());
        AddAdsSystem(new AdsSystemCrossGame());
    }

    void AddAdsSystem(AdsSystem_Base AdsSystem)
    {
        AdsSystem.OnBannerTopFailed += OnAdsSystemFailed;
        AdsSystem.OnInterstitialFailed += OnAdsSystemFailed;
        AdsSystemList.Add(AdsSystem);
    }

    // Failures of an interstitial place since its last show: each system is tried once a show
    Dictionary<AdsCacheTypeAdsRec, int> InterstitialFails = new Dictionary<AdsCacheTypeAdsRec, int>();

    // The failed system passes the place it was showing for
    void OnAdsSystemFailed(string TypeName)
    {
        AdsCacheTypeAdsRec rec = FindAdsCache(TypeName);
        if (rec != null)
        {
            if (!rec.IsTopBanner)
            {
                int fails;
                InterstitialFails.TryGetValue(rec, out fails);
                InterstitialFails[rec] = ++fails;
                if (fails >= rec.AdsList.Count)
                {
                    // No system of the exit place showed an ad: nothing is left to close, so quit
                    if (IsExitGame && rec.TypeName == PlaceToString(EnumPlaceInterstitial.ExitGame))
                        Application.Quit();
                    return;
                }
            }
            rec.ShowNextAds();
        }
    }

    public void InitAdsData()
    {
        AdsCacheList = new List<AdsCacheTypeAdsRec>();

        foreach (AdsStoreAdsRec StoreRec in Parse.AdsStoreAdsParamList)
        {
            if (FindAdsCache(StoreRec.Place) == null)
            {
                AdsCacheList.Add(new AdsCacheTypeAdsRec(StoreRec.Place));
            }
        }

        foreach (AdsCacheTypeAdsRec rec in AdsCacheList)
        {
            foreach (AdsStoreAdsRec StoreRec in Parse.AdsStoreAdsParamList.Where(x => x.Place == rec.TypeName).OrderBy(x => x.Priority))
            {
                AdsSystem_Base AdsSystem = FindAdsSystem(StoreRec.Name);
                if (AdsSystem != null)
                {
                    rec.AdsList.Add(new AdsCacheAdsRec(AdsSystem, StoreRec.Priority, StoreRec.BlockName));
                }
            }
        }

        CrossCompany = new AdsSystemCrossGame();
        CrossCompany.InitCrossCompany();
    }

    AdsCacheTypeAdsRec FindAdsCache(string TypeName)
    {
        if (AdsCacheList != null)
        {
            foreach (AdsCacheTypeAdsRec rec in AdsCacheList)
            {
                if (rec.TypeName == TypeName)
                {
                    return rec;
                }
            }
        }
        return null;
    }

    AdsSystem_Base FindAdsSystem(string SystemName)
    {
        foreach (AdsSystem_Base AdsSystem in AdsSystemList)
        {
            if (AdsSystem.SystemName == SystemName)
            {
                return AdsSystem;
            }
        }
        return null;
    }

    public void LoadNextScene()
    {
        if (OnNeedLoadNextScene != null)
            OnNeedLoadNextScene();
    }

    public void ShowInterstitial(EnumPlaceInterstitial Place)
    {
        AdsCacheTypeAdsRec rec = FindAdsCache(PlaceToString(Place));
        if (rec != null)
        {
            InterstitialFails[rec] = 0;
            rec.ShowAds();
        }
    }

    string PlaceToString(EnumPlaceInterstitial Place)
    {
        switch (Place)
        {
            case EnumPlaceInterstitial.StartGame: return "STARTGAME";
            case EnumPlaceInterstitial.BackToMainMenu: return "BACKTOMAINMENU";
            case EnumPlaceInterstitial.StartGamePlay: return "STARTGAMEPLAY";
            case EnumPlaceInterstitial.WinFreeGame: return "WINFREEGAME";
            case EnumPlaceInterstitial.WinBonusGame: return "WINBONUSGAME";
            case EnumPlaceInterstitial.ExitGame: return "EXITGAME";
        }
        return string.Empty;
    }

    public void ShowTopBanner(string Name)
    {
        AdsCacheTypeAdsRec rec = FindAdsCache("TOPBANNER_" + Name);
        if (rec != null)
        {
            rec.ShowAds();
        }
    }

    public void HideTopBanner(string Name, bool WithAnimation)
    {
        AdsCacheTypeAdsRec rec = FindAdsCache("TOPBANNER_" + Name);
        if (rec != null)
        {
            rec.HideAds(WithAnimation);
        }
    }

    // In manual mode the cross-game banner moves on only when the game asks
    public void ShowNextCrossGameBanner()
    {
        if (CurrentModeManualRefreshCrossGame && AdsCacheList != null)
        {
            foreach (AdsCacheTypeAdsRec rec in AdsCacheList)
            {
                if (rec.IsTopBanner && rec.IsActive && rec.CurrentAdsSystem != -1)
                {
                    AdsSystemCrossGame CrossGame = rec.AdsList[rec.CurrentAdsSystem].AdsSystem as AdsSystemCrossGame;
                    if (CrossGame != null && CrossGame.IsShowing)
                    {
                        CrossGame.NeedShowNextBanner();
                    }
                }
            }
        }
    }

    public void ShowCrossCompany()
    {
        if (CrossCompany != null)
        {
            CrossCompany.ShowTopBanner();
        }
    }

    public void ShowCrossGameBanner(AdsSystemCrossGame AdsFileRec, Texture2D BannerTexture, Texture2D AnimFrameTexture)
    {
        if (OnShowCrossGameBanner != null)
            OnShowCrossGameBanner(AdsFileRec, BannerTexture, AnimFrameTexture);
    }

    public void HideCrossGameBanner(float Duration)
    {
        if (OnHideCrossGameBanner != null)
            OnHideCrossGameBanner(Duration);
    }

    public void ShowCrossCompanyBanner(AdsSystemCrossGame AdsFileRec, Texture2D BannerTexture, Texture2D AnimFrameTexture)
    {
        if (OnShowCrossCompany != null)
            OnShowCrossCompany(AdsFileRec, BannerTexture, AnimFrameTexture);
    }

    public void HideCrossCompanyBanner(float Duration)
    {
        if (OnHideCrossCompany != null)
            OnHideCrossCompany(Duration);
    }

    void Update()
    {
        if (AdsCacheList != null)
        {
            foreach (AdsCacheTypeAdsRec rec in AdsCacheList)
            {
                rec.Update();
            }
        }

        // The logo rotates only while a scene shows it
        if (CrossCompany != null && IsCrossCompanyActive)
        {
            CrossCompany.Update();
        }
    }

    // No analytics SDK here: the events go to the log
    public void LogGAInterstitial(string Name, EnumTypeGAAction GAAction)
    {
        Debug.Log("GA Interstitial " + Name + " " + GAAction.ToString());
    }

    public void LogGATopBanner(string Name, EnumTypeGAAction GAAction)
    {
        Debug.Log("GA TopBanner " + Name + " " + GAAction.ToString());
    }

    public void LogGACrossBanner(string Name, EnumTypeGAAction GAAction)
    {
        Debug.Log("GA CrossBanner " + Name + " " + GAAction.ToString());
    }

    public void LogGACrossCompany(string Name, EnumTypeGAAction GAAction)
    {
        Debug.Log("GA CrossCompany " + Name + " " + GAAction.ToString());
    }
}
