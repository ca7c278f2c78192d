/*
 * Boots the game: Start initializes DOTween, starts the ad system, subscribes to its
 * OnNeedLoadNextScene event and loads MainMenuScene right away. When the event fires,
 * OnInitSystemCompleted shows the start-game interstitial. It then tells the AdsSceneManager on
 * the object tagged SceneManager to initialize, logging when either is missing.
 */
using UnityEngine;

public class FirstSceneScript : MonoBehaviour {


	void Start () {

        // DOTween.Init arguments: no tween recycling by default, safe mode on, and only errors
        // logged.
        DG.Tweening.DOTween.Init(false, true, DG.Tweening.LogBehaviour.ErrorsOnly);

        AdsSystem_Manager.Instance.InitSystem();
        AdsSystem_Manager.Instance.OnNeedLoadNextScene += OnInitSystemCompleted;
        OnNeedLoadNextScene();
    }

    // Выполняется после завершения AdsSystem_Manager.Instance.InitSystem()
    void OnInitSystemCompleted()
    {
        AdsSystem_Manager.Instance.ShowInterstitial(AdsSystem_Manager.EnumPlaceInterstitial.StartGame);
        
        GameObject SceneManager = GameObject.FindGameObjectWithTag("SceneManager");
        if (SceneManager != null)
        {
            AdsSceneManager SceneManagerScript = SceneManager.GetComponent<AdsSceneManager>();
            if (SceneManagerScript != null)
            {
                // Извещаем все компонены о готовности и подгрузке данных
                SceneManagerScript.InitSceneManager(false);
            }
            else
            {
                Debug.Log("not found component AdsSceneManager on SceneManager object");
            }
        }
        else
        {
            Debug.Log("FindGameObjectWithTag('SceneManager') not found");
        }
    }

    void OnNeedLoadNextScene()
    {
        // Загрузка MainMenuScene
        Application.LoadLevel("MainMenuScene");
    }



}
