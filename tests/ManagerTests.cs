using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Plays the engine's part for these tests, on top of Scene.
static class Play
{
	// The menu scene with no advert or back screen left open by an earlier test.
	public static GameManager Start()
	{
		GameManager gm = Scene.Start();
		StateManager.advertClosed();
		StateManager.backScreenClosed();
		AdControllerTop.display_afterload = false;
		return gm;
	}

	// In game as a level load leaves it (the controls shown), the countdown at its start.
	public static GameManager InGame()
	{
		GameManager gm = Start();
		gm.loadScene("scene_TheCity");
		EngineHost.Wait(0.1f);
		GameManager.lastInterstitialDisplayTime = 40;
		return gm;
	}

	public static int Mark { get { return Scene.Log.Length; } }
	public static string Since(int mark) { return Scene.Log.Substring(mark); }
	public static int Count(string text, int mark) { return Regex.Matches(Since(mark), Regex.Escape(text)).Count; }

	public static void Key(KeyCode key)
	{
		EngineHost.PressKey(key);
		EngineHost.RunFrame();
	}
}

public class ManagerTests
{
	static string Disk { get { return File.ReadAllText("PlayerPrefs.txt"); } }

	// Saved data.
	[Fact]
	public void SavedDataReachesDiskOnlyOnSave()
	{
		GameManager gm = Play.Start();
		gm.setIntData("laps", 3);
		gm.setStringData("nick", "ann");
		Assert.Equal(3, gm.getIntData("laps"));
		Assert.Equal("ann", gm.getStringData("nick"));
		Assert.Equal(0, gm.getIntData("none"));
		Assert.Equal("", gm.getStringData("none"));
		Assert.DoesNotContain("laps", Disk);
		gm.saveData();
		Assert.Contains("i\tlaps\t3", Disk);
		GameManager.cachedVehicleID = 1;
		Assert.Contains("i\tcached_vehicle_id\t1", Disk);
	}

	// loadScene sent to the Manager: loading, then the cached car and the controls.
	[Fact]
	public void LoadingTheCitySpawnsTheCachedCar()
	{
		GameManager gm = Play.Start();
		GameManager.cachedVehicleID = 1;
		gm.gameObject.SendMessage("loadScene", "scene_TheCity");
		Assert.Equal("Loading_Prefab(Clone)", Program.Screens());
		EngineHost.Wait(0.1f);
		Assert.Equal("scene_TheCity", Application.loadedLevelName);
		Assert.Equal("Vehicle1(Clone)", GameManager.lastCar.name);
		Assert.True(GameManager.lastCar.activeInHierarchy);
		Assert.Null(GameManager.lastCar.GetComponent<CarDestroy>());
		Assert.Equal("Controls_Prefab(Clone)", Program.Screens());
		Assert.True(gm.isControlSelectVisible);
	}

	// Garage: scene_Main with its own screen; gone controls not visible; Crazy with vehicle select, retried; "" loads nothing.
	[Fact]
	public void SceneNamesPickTheirScreens()
	{
		GameManager gm = Play.Start();
		gm.loadScene("scene_TheCity");
		EngineHost.Wait(0.1f);
		gm.loadScene("scene_Garage");
		Assert.Equal("Loading_Prefab(Clone)", Program.Screens());
		Assert.False(gm.isControlSelectVisible);
		EngineHost.Wait(0.1f);
		Assert.Equal("scene_Main", Application.loadedLevelName);
		Assert.Equal("CarSelect_Prefab(Clone)", Program.Screens());
		gm.useVehicleSelect = true;
		Screen_Manager.Instance.Screen_MainGame(true);
		EngineHost.Wait(0.1f);
		Assert.Equal("VehicleSel_Prefab(Clone)", Program.Screens());
		gm.StartCoroutine(gm.loadingCompleteDialogs("RetryLevel"));	// a retry stays on the stunt level
		EngineHost.Wait(2.5f);
		bool stunt = Screen_Manager.currentlyStunt;
		Screen_Manager.currentlyStunt = false;	// a static other jobs read
		Assert.True(stunt);
		Assert.Equal("scene_TheCrazy", Application.loadedLevelName);
		int mark = Play.Mark;
		gm.loadScene("");
		EngineHost.Wait(0.1f);
		Assert.Contains("Attempted to load invalid scene! ()", Play.Since(mark));
		Assert.DoesNotContain("Loaded level", Play.Since(mark));
		Assert.Equal("", Program.Screens());
	}

	// The periodic interstitial after 40 s in game, then 120.
	[Fact]
	public void InterstitialShowsAfterFortySecondsInGame()
	{
		Play.InGame();
		EngineHost.Wait(39.9f);
		Assert.DoesNotContain("Interstitial shown", Scene.Log);
		EngineHost.Wait(0.2f);
		Assert.False(StateManager.advertAvailable);
		Assert.Equal(120, GameManager.lastInterstitialDisplayTime);
		EngineHost.Wait(2.4f);
		Assert.Contains("Interstitial shown", Scene.Log);
		Assert.True(StateManager.advertAvailable);
	}

	// Not ready: one load-and-show per expiry; a purchase stops the countdown; carChanged floor 10.
	[Fact]
	public void InterstitialExpiryRules()
	{
		GameManager gm = Play.InGame();
		for (int i = 0; i < 2; i++)
		{
			AdControllerTop.showInterstitial(false);	// the loaded ad used up
			GameManager.lastInterstitialDisplayTime = 0.001f;
			int mark = Play.Mark;
			EngineHost.Wait(2 / 60f);
			Assert.Equal(1, Play.Count("Interstitial shown", mark));
			EngineHost.Wait(2.5f);
			Assert.Equal(2, Play.Count("Interstitial shown", mark));
			Assert.InRange(GameManager.lastInterstitialDisplayTime, 119, 120);
		}
		IAB_Manager.recordPurchase("bought_car_1");
		try
		{
			GameManager.lastInterstitialDisplayTime = 0.001f;
			int mark = Play.Mark;
			EngineHost.Wait(3);
			Assert.Equal(0, Play.Count("Interstitial shown", mark));
			Assert.False(gm.showPeriodicInterstitials);
		}
		finally
		{
			GoogleIAB.Instance().Consume("bought_car_1");
		}
		GameManager.lastInterstitialDisplayTime = 7;
		gm.carChanged();
		Assert.Equal(10, GameManager.lastInterstitialDisplayTime);
		GameManager.lastInterstitialDisplayTime = 50;
		gm.carChanged();
		Assert.Equal(50, GameManager.lastInterstitialDisplayTime);
	}

	// The countdown runs only in game with no back screen open; loading another scene leaves the game.
	[Fact]
	public void InterstitialCountdownPauses()
	{
		GameManager gm = Play.InGame();
		Play.Key(KeyCode.Escape);
		float left = GameManager.lastInterstitialDisplayTime;
		EngineHost.Wait(1);
		Assert.Equal(left, GameManager.lastInterstitialDisplayTime);
		Play.Key(KeyCode.Escape);
		gm.loadScene("scene_Garage");
		EngineHost.Wait(0.1f);
		left = GameManager.lastInterstitialDisplayTime;
		EngineHost.Wait(1);
		Assert.Equal(left, GameManager.lastInterstitialDisplayTime);
	}

	// The choice is kept in memory, then the controls with the banner; the colour back at the next start; a car spawned by id.
	[Fact]
	public void VehicleChoiceLeadsToControls()
	{
		GameManager gm = Play.Start();
		gm.gameObject.SendMessage("selectVehicle", 2);
		gm.gameObject.SendMessage("selectColour", "blue");
		int mark = Play.Mark;
		gm.exitVehicleSelect();
		Assert.Equal(2, gm.selectedVehicle);
		Assert.Equal("blue", gm.selectedColour);
		Assert.Equal(2, gm.getIntData("selectedVehicle"));
		Assert.DoesNotContain("selectedVehicle", Disk);
		Assert.Contains("Analytics event: Selected Vehicle | Vehicle ID: 2", Play.Since(mark));
		Assert.Contains("Banner shown", Play.Since(mark));
		Assert.Equal("Controls_Prefab(Clone)", Program.Screens());
		gm.spawnVehicle(1);
		Assert.Equal("Vehicle1(Clone)", Assert.Single(UnityEngine.Object.FindObjectsOfType<Motorcycle_Controller>()).name);
		Assert.Equal("blue", Scene.Start(false).selectedColour);
	}

	// Narrow screens log the overlap instead of the banner; ids past the list are refused.
	[Fact]
	public void BannerNeedsSixHundredTwentyPixels()
	{
		GameManager gm = Play.Start();
		gm.selectVehicle(3);
		Assert.Equal(1, gm.selectedVehicle);
		try
		{
			Screen.width = 540;
			int mark = Play.Mark;
			gm.exitVehicleSelect();
			Assert.Contains("Device width was 540 meaning 80 pixels", Play.Since(mark));
			Assert.DoesNotContain("Banner shown", Play.Since(mark));
			Screen.width = 620;
			mark = Play.Mark;
			gm.exitVehicleSelect();
			Assert.Contains("Banner shown", Play.Since(mark));
			Assert.DoesNotContain("Banner overlap", Play.Since(mark));
		}
		finally
		{
			Screen.width = 1280;
		}
	}

	// Score adds up; no health left opens the level end.
	[Fact]
	public void NoHealthLeftEndsTheLevel()
	{
		GameManager gm = Play.Start();
		gm.increaseScore(5);
		gm.increaseScore(7);
		Assert.Equal(12, gm.score);
		gm.healthEnabled = true;
		gm.updateHealth(0);
		EngineHost.Wait(2.5f);
		Assert.Equal("scene_LevelEnd", Application.loadedLevelName);
		Assert.Equal("LevelEnd_Prefab(Clone)", Program.Screens());
	}

	// Health off is ignored; the level end and a retry wait adWaitTime for the advert.
	[Fact]
	public void LevelEndAndRetryWaitForTheAdvert()
	{
		GameManager gm = Play.Start();
		gm.updateHealth(0);
		EngineHost.Wait(0.1f);
		Assert.Equal("MainMenu_Prefab(Clone)", Program.Screens());
		gm.adWaitTime = 1;
		Screen_Manager.Instance.Screen_LevelEnd();
		EngineHost.Wait(0.9f);
		Assert.Equal("Loading_Prefab(Clone)", Program.Screens());
		EngineHost.Wait(0.3f);
		Assert.Equal("LevelEnd_Prefab(Clone)", Program.Screens());
		gm.StartCoroutine(gm.loadingCompleteDialogs("RetryLevel"));
		EngineHost.Wait(0.9f);
		Assert.Equal("scene_LevelEnd", Application.loadedLevelName);
		EngineHost.Wait(0.3f);
		Assert.Equal("scene_TheCity", Application.loadedLevelName);
		Assert.Equal("Controls_Prefab(Clone)", Program.Screens());
		gm.showLevelEndInterstitial = false;	// no advert: no wait
		Screen_Manager.Instance.Screen_LevelEnd();
		EngineHost.Wait(0.1f);
		Assert.Equal("LevelEnd_Prefab(Clone)", Program.Screens());
	}

	// 320 dpi, 1280 wide is class 1.
	[Fact]
	public void ScreenSizeClassScalesWithDensity()
	{
		Play.Start();
		try
		{
			JarLoader.density = 320;
			Assert.Equal(1, GameManager.getScreenSize());
		}
		finally
		{
			JarLoader.density = 0;
		}
	}

	// The ad agent gets both ids; AdvertPlease shows the banner when it starts.
	[Fact]
	public void AdObjectsInitAndShowTheBanner()
	{
		Play.Start();
		Assert.Contains("AdmobAd init: banner banner-unit, interstitial interstitial-unit", Scene.Log);
		int mark = Play.Mark;
		World.Make<AdvertPlease>("Advert");
		EngineHost.RunFrame();
		Assert.Contains("Banner shown", Play.Since(mark));
	}

	// Escape opens the back screen and closes it again.
	[Fact]
	public void EscapeTogglesTheBackScreen()
	{
		Play.Start();
		int mark = Play.Mark;
		Play.Key(KeyCode.Escape);
		Assert.Equal("MainMenu_Prefab(Clone), BackScreen_Prefab(Clone)", Program.Screens());
		Assert.Equal(0.01f, Time.timeScale);
		Assert.Contains("Banner hidden", Play.Since(mark));
		Assert.Contains("Backscreen | Opened backscreen", Play.Since(mark));
		mark = Play.Mark;
		Play.Key(KeyCode.Escape);
		Assert.Equal("MainMenu_Prefab(Clone)", Program.Screens());
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Backscreen | Return to game (Hardware btn)", Play.Since(mark));
		Assert.Contains("Banner shown", Play.Since(mark));
	}

	// Escape is ignored while an advert is open.
	[Fact]
	public void BackScreenWaitsForAdverts()
	{
		Play.InGame();
		GameManager.lastInterstitialDisplayTime = 0.001f;
		EngineHost.RunFrame();
		Assert.False(StateManager.advertAvailable);
		Play.Key(KeyCode.Escape);
		Assert.Equal("Controls_Prefab(Clone)", Program.Screens());
		EngineHost.Wait(2.5f);
		Play.Key(KeyCode.Escape);
		Assert.Equal("Controls_Prefab(Clone), BackScreen_Prefab(Clone)", Program.Screens());
		Backscreen_Manager.Instance.closeWindow();
	}
}
