/*
 * Toggles a pause overlay with the Escape key and logs each toggle to analytics. Opening displays
 * the overlay prefab, nearly halts scaled time, hides the top banner and notifies StateManager.
 * Closing reverses each of those steps and also resets the overlay's banners.
 */
using UnityEngine;

public class Backscreen_Manager : MonoBehaviour
{
	public static Backscreen_Manager Instance;

	private bool _windowState;
	public bool windowState
	{
		get { return _windowState; }
		set { _windowState = value; }
	}

	private void Awake()
	{
		// The first instance wins; later copies still run but cannot be reached through Instance.
		if(!Instance)
			Instance = this;
	}

	private void Update()
	{
		// Escape is ignored entirely while StateManager reports the overlay unavailable.
		if(!StateManager.backscreenAvailable)
			return;

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!windowState)
			{
				GoogleAnalytics.Instance.LogEvent("Backscreen","Opened backscreen",string.Empty,0);
				openWindow();
			}
			else
			{
				GoogleAnalytics.Instance.LogEvent("Backscreen","Return to game (Hardware btn)",string.Empty,0);
				closeWindow();
			}
		}
	}

	public void openWindow()
	{
		GameManager.Instance.displayPrefab(GameManager.Instance.BackScreen_Prefab);
		windowState = true;
		// At 0.01, scaled time still advances at one hundredth of normal speed, unlike a full stop
		// at 0.
		Time.timeScale = 0.01f;

		AdControllerTop.hideBanner();	
		
		StateManager.backScreenOpened();
		
	}

	public void closeWindow()
	{
		// Relies on the overlay being the prefab that removeLastPrefab takes away, so nothing else
		// should be displayed on top of it.
		GameManager.Instance.removeLastPrefab();
		windowState = false;
		Time.timeScale = 1.0f;
		
		AdControllerTop.showBanner();
		IAS_Manager.Instance.ResetBackscreenBanners();
		
		StateManager.backScreenClosed();
	}
}
