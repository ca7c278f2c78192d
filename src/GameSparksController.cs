/*
 * Starts ad data loading once: the first Update launches a coroutine that waits two seconds and
 * then calls InitParseData(true) on AdsSystem_Manager.Instance.Parse.
 */
using UnityEngine;
using System.Collections;
using GameSparks.Core;


public class GameSparksController: MonoBehaviour
{
    public GameSparksSettings settings;

    bool RunningGameSpark = false;
    
    void Start()
    {
        RunningGameSpark = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The flag limits this component to a single load coroutine; Start clears it beforehand.
        if (!RunningGameSpark)
        {
            RunningGameSpark = true;
            StartCoroutine(StartLoadAds());
        }
    }

    IEnumerator StartLoadAds()
    {
        yield return new WaitForSeconds(2.0f);
        AdsSystem_Manager.Instance.Parse.InitParseData(true);
    }
}
