using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameManager : MonoBehaviour
{
	#region config
	public static GameManager Instance;
	
	public string MoreGames_URL;
	
	// Leaderboards
	public string Leaderboard_ID;
	
	// Analytics
	public string Analytics_PropertyID;
	public string Analytics_BundleID;
	public string Analytics_AppName;
	public string Analytics_AppVersion;
	
	/// <summary>
	/// UI prefabs for Root UI and UI screens
	/// </summary>
	
	public GameObject RootUI;
	
	private GameObject _UIContain;
	
	public GameObject UIContain
	{
		get { return _UIContain; }
		
		private set { _UIContain = value; }
	}
	
	public GameObject Loading_Prefab;
	public GameObject MainMenu_Prefab;
	public GameObject Controls_Prefab;
	public GameObject MobileHUD_Prefab;
	public GameObject BackScreen_Prefab;
	public GameObject LevelEnd_Prefab;
	public GameObject BonusText_Prefab;
	public GameObject ComboText_Prefab;
	public GameObject ConfirmLevelEnd_Prefab;
	public GameObject VehicleSel_Prefab;
	public GameObject CarSelect_Prefab;
	public GameObject Debug_Prefab;
	public GameObject ConfirmVehicleSelect_Prefab;
	public GameObject Radio_Prefab;
	public GameObject LoadingAd_Prefab;
	
	/// <summary>
	/// List of prefabs currently active in the scene
	/// </summary>
	private List<GameObject> activeUIPrefabs = new List<GameObject>();
	
	public Vector3 spawnPosition = new Vector3(90f, 1.67914f, -190f);
	
	private int _selectedVehicle;
	public int selectedVehicle
	{
		get { return _selectedVehicle; }
		
		private set { _selectedVehicle = value; }
	}
	private string _selectedColour;
	public string selectedColour
	{
		get { return _selectedColour; }

		private set { _selectedColour = value; }
	}
	
	private bool _playerInGarage;
	public bool playerInGarage { get { return _playerInGarage; } set { _playerInGarage = value; } }
	
	/// <summary>
	/// Determines whether a level is loaded, player score and health indicators become available
	/// </summary>
	private bool _playerInGame;
	public bool playerInGame { get { return _playerInGame; } set { _playerInGame = value; } }

	private int _score;
	public int score
	{
		get { return _score; }
		
		private set { _score = value; } 
	}
	
	private bool _interstitialPending;
	public bool interstitialPending
	{
		get { return _interstitialPending; }
		
		set { _interstitialPending = value; }
	}
	
	public bool timerEnabled;
	public bool healthEnabled;
	public bool stuntsEnabled;
	public bool combosEnabled;
	public bool tutorialEnabled;
	public bool useVehicleSelect;
	
	/// <summary>
	/// Saved to disk on every set. The value is a zero-based index into availableVehicles and
	/// defaults to 0.
	/// </summary>
	public static int cachedVehicleID
	{
		get { return PlayerPrefs.GetInt("cached_vehicle_id", 0); }
		
		set 
		{ 
			PlayerPrefs.SetInt("cached_vehicle_id", value);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Ad settings
	/// </summary>
	public bool showPeriodicInterstitials = true;
	public bool showLevelEndInterstitial = true;
	public bool showLevelRetryInterstitial = true;
	/// <summary>
	/// Countdown in seconds, shared across scenes. The first periodic ad comes after 40 seconds in
	/// game, and each later one after interstitialDisplayTime (120).
	/// </summary>
	public static float lastInterstitialDisplayTime = 40;
	public static float interstitialDisplayTime = 120;
	public float adWaitTime = 2;
	
	#region omnipresent vars
	
	public float levelTime = 120.0f;
	
	private float healthTotal;
	
	public List<GameObject> availableVehicles = new List<GameObject>();
	
	public GameObject AI_Vehicles;
	
	private bool _isRadioOpen;
	public bool isRadioOpen { get { return _isRadioOpen; } set { _isRadioOpen = value; } }
	
	#endregion
	
	#endregion
	
	public static GameManager self;
	
	/// <summary>
	/// The first instance becomes the singleton and is kept across scene loads, so loadScene's
	/// coroutine goes on; any later copy is destroyed at once, so only one manager runs. A
	/// destroyed Instance counts as absent in Unity's check.
	/// </summary>
	void Awake ()
	{	
		if (!Instance)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
    }
	
	private bool hasFirstAdPopped;
	private bool fixedEmergencyLoad;
	
	void Start ()
	{
		GameManager.self = this;
		
		// Keeps the screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Log total plays
		
		int plays = getIntData("totalplays") + 1;
		
		// The play count goes up by one each time the game starts and is written to disk at once.
		// For example, a stored 4 becomes 5.
		setIntData("totalplays", plays);
		saveData ();
		
		Instance.Log ("This is your " + plays + " play!");
		
		// Load player data
		selectedVehicle = getIntData("selectedVehicle");
		selectedColour = getStringData("selectedColour");
		
		// getIntData returns 0 for a missing key, so 0 is treated as "no choice" and becomes
		// vehicle 1. An empty colour becomes "red".
		selectedVehicle = selectedVehicle != 0 ? selectedVehicle : 1;
		selectedColour = !String.IsNullOrEmpty(selectedColour) ? selectedColour : "red";
			
		interstitialPending = false;
		
		// RootUI must be spawned before any other screen: every later displayPrefab parents to
		// UIContain, which is set only here.
		displayPrefab (RootUI);
		
		StartCoroutine(loadingCompleteDialogs("Initial"));
	}
	
	public void resetInterstitialTimer ()
	{
		lastInterstitialDisplayTime = interstitialDisplayTime;
	}
	
	/// <summary>
	/// The periodic interstitial countdown only runs while in game, while periodic ads are enabled
	/// and while StateManager reports an advert as available.
	/// </summary>
	void Update ()
	{
		// After any purchase, periodic interstitials stay off for the rest of the session. Nothing
		// here turns them back on.
		if (IAB_Manager.boughtOneThing())
			showPeriodicInterstitials = false;
		
		if (playerInGame && showPeriodicInterstitials && StateManager.advertAvailable)
		{
			lastInterstitialDisplayTime -= Time.deltaTime;
		
			if (lastInterstitialDisplayTime <= 0 )
			{
				if (AdControllerTop.interstitialReady())
				{
					resetInterstitialTimer ();
					
					fixedEmergencyLoad = false;
					
					interstitialPending = true;
					
					StartCoroutine(ShowInterstitial(false));
				}
				else
				{
					// While the ad is not ready, showInterstitial(true) is called only once per
					// expiry. The timer stays at or below zero, so the ready check repeats every
					// frame until an ad shows.
					if (!fixedEmergencyLoad)
					{
						fixedEmergencyLoad = true;
						AdControllerTop.showInterstitial(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits 2 seconds before showing and 0.3 seconds after. The load screen is removed with
	/// removeLastPrefab, so it must still be the newest prefab at that point.
	/// </summary>
	IEnumerator ShowInterstitial (bool ShowLoadScreen = false)
	{	
		hasFirstAdPopped = true;
		
		StateManager.advertOpened();
				
		if (ShowLoadScreen)
			displayPrefab(LoadingAd_Prefab);
		
		yield return new WaitForSeconds(2.0f);
		
		AdControllerTop.showInterstitial(false);
		
		interstitialPending = false;
		
			
		yield return new WaitForSeconds(0.3f);
		
		if (ShowLoadScreen)
			removeLastPrefab();

		StateManager.advertClosed();
	}
	
	public void Log (string output)
	{
		Debug.Log(output);
	}

	/// <summary>
	/// The value is only written to disk once saveData runs.
	/// </summary>
	public void setStringData (string prefString, string data)
	{
		if (PlayerPrefs.HasKey(prefString)) 
			Instance.Log ("Overwriting save data for " + prefString + "..");
		
		PlayerPrefs.SetString(prefString, data);
	}
	
	public void setIntData (string prefString, int data)
	{
		if (PlayerPrefs.HasKey(prefString)) 
			Instance.Log ("Overwriting save data for " + prefString + "..");
		
		PlayerPrefs.SetInt(prefString, data);
	}
	
	/// <summary>
	/// Save data previously set with setStringData or setIntData
	/// </summary>
	public void saveData ()
	{
		Instance.Log ("Saving data!");
		PlayerPrefs.Save ();
	}
	
	public string getStringData (string prefString)
	{
		if (PlayerPrefs.HasKey(prefString))	
			return PlayerPrefs.GetString(prefString);
		
		return String.Empty;
	}
	
	/// <summary>
	/// A missing key and a stored 0 both return 0.
	/// </summary>
	public int getIntData (string prefString)
	{
		if (PlayerPrefs.HasKey(prefString))	
			return PlayerPrefs.GetInt(prefString); 
		else 
		{
			return 0;
		}
	}
	
	public void increaseScore (int amount)
	{
		score += amount;
	}
	
	public void spawnVehicle (int id)
	{
		spawnAndEnableCar(Instance.availableVehicles[id]);
	}
	
	/// <summary>
	/// Sent by the log overlay's CARSTUFF button.
	/// </summary>
	public void openDebug ()
	{
		loadScene("scene_Debug");
	}
	
	public void exitVehicleSelect ()
	{
		StartCoroutine(Instance.loadingCompleteDialogs("TheCityControls"));
	}
	
	/// <summary>
	/// Update the currect player health. This function will automatically open the level end if player health reaches 0
	/// </summary>
	public void updateHealth (float value)
	{
		if (!healthEnabled)
			return;
		
		healthTotal = value;
		
		if (healthTotal <= 0)
			Screen_Manager.Instance.Screen_LevelEnd();
	}
	
	#region prefab handling
	
	[HideInInspector]
	private GameObject controlsObject;
	
	/// <summary>
	/// True only when some prefab is listed and the controls object still exists. A destroyed
	/// object compares equal to null.
	/// </summary>
	public bool isControlSelectVisible
	{
		get
		{
			if (Instance == null)
				return false;
			
			if (Instance.activeUIPrefabs == null)
				return false;
			
			if (Instance.activeUIPrefabs.Count == 0)
				return false;
			
			return (controlsObject != null);
		}
	}
	
	/// <summary>
	/// Spawn a prefab in the current Unity scene
	/// </summary>
	/// <param name="prefab">
	/// The prefab to spawn.
	/// This prefab will be added to the activeUIPrefabs list and destroyed when loading a new scene or calling removeLastPrefab
	/// </param>
	public void displayPrefab (GameObject prefab)
	{	
		// Always instantiate this prefab in world space
		GameObject gameObj = Instantiate (prefab) as GameObject;
		
		// CarDestroy is removed before the copy is activated below.
		CarDestroy cd = gameObj.GetComponent<CarDestroy>();
		if (cd != null)
			cd.enabled = false;
		if (cd != null)
			DestroyImmediate(cd);

		gameObj.gameObject.SetActive(true);
		// If this is not the rootUI prefab, then parent the prefab to the root UI
		if (prefab == Instance.RootUI)
		{
			UIContain = gameObj;	
			// Kept across scene loads with the manager, as every later screen parents to it.
			DontDestroyOnLoad(gameObj);
		}
		else
		{
			// Handle specific display cases
			gameObj.transform.parent = UIContain.transform;
			
			// Reset after reparenting, because reparenting keeps the world scale.
			gameObj.transform.localScale = new Vector3(1,1,1);
			
			// Add prefab to list
			activeUIPrefabs.Add (gameObj);
			
			UIRect.fullUpdateFrames = 10;
			UIPanel.fullUpdateFrames = 10;
			
			// Check if this prefab needes keeping track of
			if (prefab == Instance.Controls_Prefab)
				controlsObject = gameObj;
		}
	}
	
	/// <summary>
	/// Remove last NGUI prefab displayed
	/// </summary>
	public void removeLastPrefab ()
	{
		int latestPrefabID = activeUIPrefabs.Count - 1;
		
		if (latestPrefabID >= 0)
		{
			DestroyImmediate(activeUIPrefabs[latestPrefabID]);
			
			activeUIPrefabs.RemoveAt(latestPrefabID);

			if (isRadioOpen)
				isRadioOpen = false;
		}
		else
		{
			Instance.Log ("Attempted to remove last prefab but no UI prefabs were in the scene!");
		}
	}
	
	/// <summary>
	/// Remove all NGUI prefabs
	/// </summary>
	public void removeAllPrefabs ()
	{
		foreach(GameObject prefabFromList in activeUIPrefabs)
		{
			DestroyImmediate(prefabFromList);
		}
		
		if (isRadioOpen)
			isRadioOpen = false;
		
		activeUIPrefabs.Clear();
	}

	#endregion
	
	#region scene handling
	
	/// <summary>
	/// Load a new scene, This will remove all prefabs currently in the scene and display a loading graphic until the scene is loaded
	/// </summary>
	/// <param name="levelName">
	/// A <see cref="System.String"/> containing the level to load.
	/// If the following level does not exist, then nothing will happen.
	/// </param>
	public void loadScene (string levelName)
	{
		// Remove all prefabs
		removeAllPrefabs ();
		
		if (!String.IsNullOrEmpty(levelName))
		{
			playerInGame = false;
			// Check level vailidity
			StartCoroutine(loadSceneRoutine(levelName));
		}
		else
		{
			Instance.Log ("Attempted to load invalid scene! (" + levelName + ")");	
		}
	}
	
	/// <summary>
	/// Load a new scene, This will remove all prefabs currently in the scene and display a loading graphic until the scene is loaded
	/// </summary>
	/// <param name="levelName">
	/// A <see cref="System.String"/> containing the level to load.
	/// If the following level does not exist, then nothing will happen.
	/// </param>
	private IEnumerator loadSceneRoutine (string levelName)
	{
		AdControllerTop.hideBanner ();
		
		// Spawn a loading UI after destroying all other scene objects
		displayPrefab(Loading_Prefab);
		
		// Wait two frames just to be safe
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// Garage and debug both load scene_Main. The original name is still passed on below, so
		// each shows its own screen.
		if (levelName == "scene_Garage" || levelName == "scene_Debug")
		{
			Application.LoadLevel("scene_Main");
		}
		else 
		{
			Application.LoadLevel(levelName);
		}
		
		// The load completes on the next frame, and only then is the loading overlay cleared.
		yield return null;
		
		removeAllPrefabs();
		
		StartCoroutine(loadingCompleteDialogs(levelName));
	}
	
	/// <summary>
	/// Runs the screens for a name. "TheCityControls", "RetryLevel" and "Initial" are not scene
	/// names, and any unknown name does nothing.
	/// </summary>
	public IEnumerator loadingCompleteDialogs (string levelName)
	{
		switch (levelName)
		{
		case "TheCityControls":
			
			// Set in memory only; no saveData here.
			setIntData("selectedVehicle", Instance.selectedVehicle);
			setStringData("selectedColour", Instance.selectedColour);
		
			GoogleAnalytics.Instance.LogEvent("Selected Vehicle", 
				"Vehicle ID: " + Instance.selectedVehicle,
				String.Empty, 0 );
		
			// The banner is only shown at 620 pixels wide or more. For example, a width of 540
			// logs 80 overlapped pixels instead.
			if (Screen.width >= 620)
				AdControllerTop.showBanner();
			else
				GoogleAnalytics.Instance.LogEvent("Banner overlap",
					"Device width was " + Screen.width + " meaning " + (620-Screen.width) + " pixels of the buttons were being overlapped!",
					String.Empty, 0 );				
				
			removeAllPrefabs();
			StateManager.carSelectClosed();
			StateManager.controlSelectOpened();
			playerInGame = true;
			
			displayPrefab (Instance.Controls_Prefab);
			break;
		case "scene_TheCity":
			
			GoogleAnalytics.Instance.LogScreen("Drift Game");
			
			// With one vehicle or vehicle select off, the cached vehicle spawns and play goes
			// straight to controls.
			if (availableVehicles.Count > 1 && useVehicleSelect)
			{
				displayPrefab (VehicleSel_Prefab);
			}
			else
			{
				spawnAndEnableCar(Instance.availableVehicles[cachedVehicleID]);
				StartCoroutine(Instance.loadingCompleteDialogs("TheCityControls"));
			}
			
			score = 0;
			break;
			
		case "scene_TheCrazy":
			
			GoogleAnalytics.Instance.LogScreen("Stunt Game");
			
			if (availableVehicles.Count > 1 && useVehicleSelect)
			{
				displayPrefab (VehicleSel_Prefab);
			}
			else
			{
				spawnAndEnableCar(Instance.availableVehicles[cachedVehicleID]);
				StartCoroutine(Instance.loadingCompleteDialogs("TheCityControls"));
			}
			
			score = 0;
			break;
		
		case "scene_Main":
		
			GoogleAnalytics.Instance.LogScreen("Menu");
		
			displayPrefab (MainMenu_Prefab);
			
			AdControllerTop.showBanner();
			
			StateManager.loadingFinished();
			break;
			
		case "scene_Garage":
		
			GoogleAnalytics.Instance.LogScreen("Garage");
		
			displayPrefab (CarSelect_Prefab);
			
			AdControllerTop.showBanner();
			
			StateManager.loadingFinished();
			break;
			
		case "scene_Debug":
			displayPrefab (Debug_Prefab);
			
			AdControllerTop.showBanner();
			
			StateManager.loadingFinished();
			break;
			
		case "scene_LevelEnd":
			
			// Wait till interstitial has closed
			if (showLevelEndInterstitial)
			{
				AdControllerTop.showInterstitial(false);
				interstitialPending = true;
			
				if (interstitialPending)
				{
					displayPrefab (Loading_Prefab);
					
					float waitTime = 0;
					
					// Waits until adWaitTime (2 s by default) elapses or interstitialPending is
					// cleared elsewhere.
					do
					{
						waitTime += Time.deltaTime;
						
						yield return null;
					}
					while (waitTime < adWaitTime && interstitialPending);
				}
				
				removeAllPrefabs();
			}
			
			GoogleAnalytics.Instance.LogScreen("Level End");
			
			displayPrefab (LevelEnd_Prefab);
			
			AdControllerTop.showBanner();
			
			break;
		case "RetryLevel":
			removeAllPrefabs();
			
			displayPrefab(Instance.Loading_Prefab);
			
			// Wait till interstitial has closed
			if (showLevelRetryInterstitial)
			{
				AdControllerTop.showInterstitial(false);
				interstitialPending = true;
			
				if (interstitialPending)
				{
					float waitTime = 0;
					
					do
					{
						waitTime += Time.deltaTime;
						
						yield return null;
					}
					while (waitTime < adWaitTime && interstitialPending);
				}
			}
			
			Screen_Manager.Instance.Screen_MainGame(Screen_Manager.currentlyStunt);
			
			break;
		case "Initial":
			removeAllPrefabs();
			StartCoroutine(loadingCompleteDialogs("scene_Main"));
			break;
		}
		
		// Display dialogs, etc
		yield return true;	
	}
	
	/// <summary>
	/// Leaves at least 10 seconds before the next periodic ad after a vehicle change. For example,
	/// 3 becomes 10 and 50 stays 50.
	/// </summary>
	public void carChanged ()
	{
		if (lastInterstitialDisplayTime < 10)
			lastInterstitialDisplayTime = 10;
	}
	
	#endregion

	public static GameObject lastCar;

	public static void spawnAndEnableCar (GameObject go)
	{
		GameObject gameObj = (GameObject) Instantiate(go);
		
		lastCar = gameObj;
		
		CarDestroy cd = gameObj.GetComponent<CarDestroy>();
		if (cd != null)
			cd.enabled = false;
		if (cd != null)
			DestroyImmediate(cd);

		gameObj.SetActive(true);
	}
	
	/// <summary>
	/// Called when hovering over a vehicle in the vehicle select window
	/// </summary>
	/// <param name="vehicleID">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void selectVehicle (int vehicleID)
	{
		if (vehicleID <= availableVehicles.Count)
		{
			selectedVehicle = vehicleID;
		}
	}
	
	public void selectColour (string colour)
	{
		selectedColour = colour;
	}
	
	/// <summary>
	/// Density is in dots per inch with 160 as the baseline, and non-positive readings fall back to
	/// 160. For example, at 320 dpi and 1280 wide, 1280 &lt; 1476 but 1280 &gt;= 956, so it returns
	/// 1. Narrower screens also return 1.
	/// </summary>
	public static int getScreenSize ()
	{
		float density = JarLoader.GetDensity();
		
		float xResolution = Screen.width;
		
		if (density <= 0)
			density = 160;
		
		if (xResolution >= (738*(density/160)))
			return 2;
		else if (xResolution >= (478*(density/160)))
			return 1;
		else {
			Debug.Log ("Screen too small! Displaying anyway..");
			return 1;
		}
	}
}
