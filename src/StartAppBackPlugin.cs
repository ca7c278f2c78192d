/*
 * Loads a StartApp ad on start; on Escape, the Android back button, StartApp may close its ad,
 * otherwise the app quits.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{
	void Start () 
	{
		StartApp.StartAppWrapper.loadAd();
	}

	/**
	 * Handle "back" button
	 */
	void Update()
	{   		
		if (Input.GetKeyUp(KeyCode.Escape))
		{         
			if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name))
			{
				exit();
			}
		}
	}
	
	void exit()
	{
		Application.Quit();
	}
}
