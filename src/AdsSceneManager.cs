/*
 * Runs the ads for one scene by driving the shared AdsSystem_Manager singleton. Start calls
 * InitSceneManager only when the manager's parse state is StartGame; otherwise it must be called
 * from elsewhere. After a one-second wait, the init coroutine shows an interstitial that fits the
 * scene, shows a top banner named after MenuType and can show a cross-company banner, subscribing
 * to the manager's show and hide events for each. Those events create the banner prefab under a UI
 * root and slide it in or out with DOTween. OnDestroy undoes the subscriptions and hides the
 * banners, but only if init ran to its end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class AdsSceneManager : MonoBehaviour
{
    /// <summary>
    /// None maps to an empty banner name, so the scene gets no top banner and no cross-game events.
    /// </summary>
    public enum EnumMenuType { None = 0, MainMenu = 1, GamePlay = 2 };

    public EnumMenuType MenuType;

    /// <summary>
    /// Decides whether the cross-company banner is switched on and its events subscribed, at init
    /// and again at teardown.
    /// </summary>
    public bool ShowCrossCompany;
    /// <summary>
    /// Copied into the manager on each init.
    /// </summary>
    public bool ManualRefreshCrossGame;

    public GameObject AdsRootCrossGameObject;
    public GameObject AdsRootCrossCompanyObject;

    /// <summary>
    /// The same prefab is used for both the cross-game and the cross-company banner.
    /// </summary>
    public GameObject CrossGameBannerPrefab;

    /// <summary>
    /// Created on the first show event and reused by later show and hide events.
    /// </summary>
    public GameObject CrossGameBannerInstantiate;
    CrossGameBanner CrossGameBannerScript;

    public GameObject CrossCompanyInstantiate;
    CrossGameBanner CrossCompanyScript;

    /// <summary>
    /// Static, so one value is shared by every scene instance; the show durations are tween lengths
    /// in seconds.
    /// </summary>
    public static float DurationAnimShowCrossGameBanner = 0.5f;
    public static float DurationAnimHideCrossGameBanner = 0.5f;
    public static float DurationAnimShowCrossCompany = 0.25f;
    public static float DurationAnimHideCrossCompany = 0.25f;

    /// <summary>
    /// Set only at the end of the init coroutine, so a scene destroyed before then, or with no
    /// manager, skips teardown.
    /// </summary>
    bool SceneManagerIsRunning = false;

    void Start()
    {
        // Clearing these makes the first show event build new banner instances.
        CrossGameBannerInstantiate = null;
        CrossGameBannerScript = null;

        CrossCompanyInstantiate = null;
        CrossCompanyScript = null;

        if (AdsSystem_Manager.Instance != null && AdsSystem_Manager.Instance.Parse != null && AdsSystem_Manager.Instance.Parse.ParseState == AdsSystem_ManagerParse.EnumParseState.StartGame)
        {
            InitSceneManager(true);
        }
    }

    public void InitSceneManager(bool ShowAds)
    {
        StartCoroutine(InitSceneManagerCoroutine(ShowAds));
    }

    IEnumerator InitSceneManagerCoroutine(bool ShowAds)
    {
        // If the object is destroyed during this wait, the coroutine stops and
        // SceneManagerIsRunning stays false.
        yield return new WaitForSeconds(1.0f);

        if (AdsSystem_Manager.Instance != null)
        {
            if (ManagerSingleton.Instance != null && ShowAds)
            {
                // The main menu shows an interstitial only when coming back from a game; gameplay
                // shows one on every init with ShowAds.
                if (MenuType == EnumMenuType.MainMenu && ManagerSingleton.Instance.IsBackFromGame)
                {
                    AdsSystem_Manager.Instance.ShowInterstitial(AdsSystem_Manager.EnumPlaceInterstitial.BackToMainMenu);
                }

                if (MenuType == EnumMenuType.GamePlay)
                {
                    AdsSystem_Manager.Instance.ShowInterstitial(AdsSystem_Manager.EnumPlaceInterstitial.StartGamePlay);
                }
            }

            AdsSystem_Manager.Instance.CurrentModeManualRefreshCrossGame = ManualRefreshCrossGame;

            string topBannerName = MenuTypeToString();
            if (topBannerName != string.Empty)
            {
                // Subscribing before ShowTopBanner means a show event raised during that call
                // still reaches this scene.
                AdsSystem_Manager.Instance.OnShowCrossGameBanner += OnShowCrossGameBanner;
                AdsSystem_Manager.Instance.OnHideCrossGameBanner += OnHideCrossGameBanner;
                AdsSystem_Manager.Instance.ShowTopBanner(topBannerName);
            }

            if (ShowCrossCompany)
            {
                AdsSystem_Manager.Instance.IsCrossCompanyActive = true;

                AdsSystem_Manager.Instance.OnShowCrossCompany += OnShowCrossCompany;
                AdsSystem_Manager.Instance.OnHideCrossCompany += OnHideCrossCompany;
                AdsSystem_Manager.Instance.ShowCrossCompany();
            }

            SceneManagerIsRunning = true;
        }
    }

    void OnDestroy()
    {
        if (SceneManagerIsRunning)
        {
            // Stops a pending init and clears every DOTween tween, so no tween keeps running after
            // this object is destroyed.
            StopAllCoroutines();
            DOTween.Clear();

            if (AdsSystem_Manager.Instance != null)
            {
                // The same name passed to ShowTopBanner must be used here, so that show and hide
                // refer to one banner.
                string topBannerName = MenuTypeToString();
                
                if (topBannerName != string.Empty)
                {
                    AdsSystem_Manager.Instance.HideTopBanner(topBannerName, false);
                    
                    AdsSystem_Manager.Instance.OnShowCrossGameBanner -= OnShowCrossGameBanner;
                    AdsSystem_Manager.Instance.OnHideCrossGameBanner -= OnHideCrossGameBanner;
                }
                
                if (ShowCrossCompany)
                {
                    AdsSystem_Manager.Instance.IsCrossCompanyActive = false;
    
                    AdsSystem_Manager.Instance.HideCrossCompanyBanner(0);
                    
                    AdsSystem_Manager.Instance.OnShowCrossCompany -= OnShowCrossCompany;
                    AdsSystem_Manager.Instance.OnHideCrossCompany -= OnHideCrossCompany;
                }
            }
        }
    }

    /// <summary>
    /// On each event the banner is given new pictures, anchored top-centre and placed one banner
    /// height up, then tweened to y 0. For example, with a height of 100 it starts at y 100 and
    /// slides to 0 over 0.5 s.
    /// </summary>
    void OnShowCrossGameBanner(AdsSystemCrossGame AdsFileRec, Texture2D BannerTexture, Texture2D AnimFrameTexture)
    {
        if (CrossGameBannerPrefab != null && AdsRootCrossGameObject != null)
        {
            if (CrossGameBannerInstantiate == null)
            {
                CrossGameBannerInstantiate = Instantiate(CrossGameBannerPrefab, new Vector3(0, 0, 0), Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                // SetParent keeps world scale by default, so the local scale is reset to 1
                // afterwards; SetAsLastSibling draws the banner above its UI siblings.
                CrossGameBannerInstantiate.transform.SetParent(AdsRootCrossGameObject.transform);
                CrossGameBannerInstantiate.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                CrossGameBannerInstantiate.transform.SetAsLastSibling();

                CrossGameBannerScript = CrossGameBannerInstantiate.GetComponent<CrossGameBanner>();
            }

            // Null if the prefab has no CrossGameBanner; the instance then exists but nothing is
            // shown.
            if (CrossGameBannerScript != null)
            {
                CrossGameBannerScript.SetBannerPic(AdsFileRec, BannerTexture, AnimFrameTexture);
                
                CrossGameBannerScript.SetAnchor(0.5f, 1.0f);
                
                CrossGameBannerInstantiate.transform.localPosition = new Vector3(0, CrossGameBannerScript.GetBannerHeight(), 0);
                
                CrossGameBannerScript.RectTransform.DOLocalMoveY(0, DurationAnimShowCrossGameBanner);
            }
        }
    }

    /// <summary>
    /// Slides the banner back to its height offset over Duration and keeps the instance for the
    /// next show.
    /// </summary>
    void OnHideCrossGameBanner(float Duration)
    {
        if (CrossGameBannerInstantiate != null && CrossGameBannerScript != null && CrossGameBannerScript.RectTransform != null)
        {
            CrossGameBannerScript.RectTransform.DOLocalMoveY(CrossGameBannerScript.GetBannerHeight(), Duration);
        }
    }

    /// <summary>
    /// Like the cross-game handler, but anchored top-right and offset by the banner width on x. A
    /// width of 200 starts it at x 200 and slides it to 0 over 0.25 s.
    /// </summary>
    void OnShowCrossCompany(AdsSystemCrossGame AdsFileRec, Texture2D BannerTexture, Texture2D AnimFrameTexture)
    {
        if (CrossGameBannerPrefab != null && AdsRootCrossCompanyObject != null)
        {
            if (CrossCompanyInstantiate == null)
            {
                CrossCompanyInstantiate = Instantiate(CrossGameBannerPrefab, new Vector3(0, 0, 0), Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                CrossCompanyInstantiate.transform.SetParent(AdsRootCrossCompanyObject.transform);
                CrossCompanyInstantiate.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                CrossCompanyInstantiate.transform.SetAsLastSibling();

                CrossCompanyScript = CrossCompanyInstantiate.GetComponent<CrossGameBanner>();
            }

            if (CrossCompanyScript != null)
            {
                CrossCompanyScript.SetBannerPic(AdsFileRec, BannerTexture, AnimFrameTexture);
                
                CrossCompanyScript.SetAnchor(1.0f, 1.0f);

                CrossCompanyInstantiate.transform.localPosition = new Vector3(CrossCompanyScript.GetBannerWidth(), 0, 0);


                CrossCompanyScript.RectTransform.DOLocalMoveX(0, DurationAnimShowCrossCompany);
            }
        }
    }

    /// <summary>
    /// Tweens the banner's local y to its height over Duration; the instance is kept for reuse.
    /// </summary>
    void OnHideCrossCompany(float Duration)
    {
        if (CrossCompanyInstantiate != null && CrossCompanyScript != null && CrossCompanyScript.RectTransform != null)
        {
            CrossCompanyScript.RectTransform.DOLocalMoveY(CrossCompanyScript.GetBannerHeight(), Duration);
        }
    }

    string MenuTypeToString()
    {
        if (MenuType == EnumMenuType.MainMenu)
        {
            return "MAINMENU";
        }
        if (MenuType == EnumMenuType.GamePlay)
        {
            return "GAMEPLAY";
        }
        return string.Empty;
    }

    /// <summary>
    /// With a manager and an internet connection, the exit interstitial is shown and the quit waits
    /// until the app resumes; otherwise it quits at once.
    /// </summary>
    public void ExitButtonPressed()
    {
        if (AdsSystem_Manager.Instance != null && AdsSystem_Manager.Instance.Parse != null)
        {
            if (AdsSystem_Manager.Instance.Parse.CheckInternetConnection())
            {
                AdsSystem_Manager.Instance.IsExitGame = true;
                AdsSystem_Manager.Instance.ShowInterstitial(AdsSystem_Manager.EnumPlaceInterstitial.ExitGame);
            }
            else
            {
                Application.Quit();
            }
        }
        else
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Resuming (pauseStatus false) after an exit interstitial was requested ends the application.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (AdsSystem_Manager.Instance != null)
        {
            if (AdsSystem_Manager.Instance.IsExitGame && !pauseStatus)
            {
                Application.Quit();
            }
        }
    }
}
