/*
 * Handles menu button clicks, choosing the action by the ScreenName set on each button instance.
 * Actions include loading scenes, opening store pages, quitting, or swapping the menu and game
 * objects in place. Before play, ads shows an already loaded interstitial, resets the banners on
 * AdmobAdAgent and hides the top banner. Start skips the menu when a PlayerPrefs flag marks a
 * return from the garage, and clears the flag so this happens only once.
 */
using UnityEngine;

public class UICONTROL : MonoBehaviour 
{
	
	public GameObject game;
	public GameObject menu;
	public string ScreenName;
	
	
	private string moreGamesURL = "https://play.google.com/store/apps/developer?id=Example+Studio";
	private string curGameURL = "https://play.google.com/store/apps/details?id=com.example.PoliceHelicopterPilot3D";

	public void click () 
	{
		switch (ScreenName)
		{
			case "play":
				AdControllerTop.hideBanner();
				ads ();
				// Loads build index 1. The banner is hidden both here and inside ads.
				Application.LoadLevel(1);
				break;
			case "menu":
				Application.LoadLevel("menu");
				GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetMainBanners();
				break;
			
			case "moregames":
				Application.OpenURL(moreGamesURL);
				break;

			case "rate":
				GoogleAnalytics.Instance.LogEvent("Backpage button click","Rate",string.Empty,0);
				Application.OpenURL(curGameURL);
				break;

			case "close_preclose":
				
                GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetBackscreenBanners();
				break;
				
			case "quit":
				GoogleAnalytics.Instance.LogEvent("Backpage button click","Yes (Quit)",string.Empty,0);
				Application.Quit();
				break;

			// Unlike "play", stays in the current scene and only swaps which root object is
			// active.
			case "play2" :

				ads ();
				game.SetActive(true);
				menu.SetActive(false);
			break;
		}
	}

	void ads ()
	{
		AdControllerTop.showInterstitial(false);
		GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetMainBanners();
		GameObject.Find("AdmobAdAgent").GetComponent<IAS_Manager>().ResetBackscreenBanners();
		AdControllerTop.hideBanner();
	}

	// Use this for initialization
	void Start () 
	{
		Debug.Log("UICONTROL");

		// GetInt returns 0 for a key that was never set, so a first launch shows the menu.
		if(PlayerPrefs.GetInt("from_garage") == 1)
		{
			game.SetActive(true);
			menu.SetActive(false);


			PlayerPrefs.SetInt("from_garage",0);
		}
	}

}
