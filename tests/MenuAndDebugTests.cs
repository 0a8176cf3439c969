using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuAndDebugTests
{
	const string Title = "Logger active. Click for detailed information.";
	const string ShotDir = "/mnt/sdcard/DCIM/Images/";

	// A click on the log overlay (GUI y from the top), then a frame to show the result.
	static void Press(float x, float guiY)
	{
		EngineHost.ReleaseMouse(x, Screen.height - guiY);
		EngineHost.RunFrame();
		EngineHost.RunFrame();
	}

	// Log rows drawn (each twice: shadow, then colour) that end so.
	static int Rows(string end) { return EngineHost.GuiTexts.Count(t => (t.StartsWith("** ") || t.StartsWith("xx ")) && t.EndsWith(end)); }

	// The debug screen's buttons, each logged.
	[Fact]
	public void DebugButtonsUnlockChangeDistanceAndClear()
	{
		GameManager gm = Play.Start();
		GameObject debug = World.Make<DebugHandler>("DebugButtons").gameObject;
		debug.SendMessage("buttonPressed", "unlock_all");
		CollectyCoin.cacheDirty = true;
		Assert.Equal(150, CollectyCoin.getNumCollectedCoins());
		debug.SendMessage("buttonPressed", "add_distance");
		Assert.Equal(5000, Instructor.distanceDriven);
		debug.SendMessage("buttonPressed", "sub_distance");
		debug.SendMessage("buttonPressed", "sub_distance");
		Assert.Equal(-5000, Instructor.distanceDriven);
		debug.SendMessage("buttonPressed", "clear_settings");
		EngineHost.RunFrame();
		Assert.Equal(0, gm.getIntData("totalplays"));
		Assert.Equal(0, Instructor.distanceDriven);
		foreach (string s in new[] { "Got 150 NOS", "Added 5km. Distance is now 5000", "Removed 5km. Distance is now -5000", "Settings cleared" })
			Assert.Contains(s, Scene.Log);
		Assert.Contains(Title, EngineHost.GuiTexts);
	}

	// Settings are cleared once per request; unknown entries do nothing.
	[Fact]
	public void ClearSettingsRunsOncePerRequest()
	{
		GameManager gm = Play.Start();
		GameObject debug = World.Make<DebugHandler>("DebugButtons").gameObject;
		int mark = Play.Mark;
		debug.SendMessage("buttonPressed", "unknown");
		EngineHost.RunFrame();
		Assert.Equal(1, gm.getIntData("totalplays"));
		Assert.Equal("", Play.Since(mark));
		debug.SendMessage("buttonPressed", "clear_settings");
		EngineHost.RunFrame();
		gm.setIntData("laps", 2);
		EngineHost.RunFrame();
		Assert.Equal(2, gm.getIntData("laps"));
		Assert.Equal(1, Play.Count("Settings cleared", mark));
	}

	// The wipe consumes purchases, deletes data, removes screens and quits.
	[Fact]
	public void DebugWipeClearsAndQuits()
	{
		GameManager gm = Play.Start();
		IAB_Manager.Instance.ItemDetailsList.Add("car 1");
		IAB_Manager.recordPurchase("bought_car_1");
		try
		{
			World.Make<DebugClear>("Wipe").SendMessage("OnClick");
			Assert.False(IAB_Manager.boughtOneThing());
			Assert.Equal(0, gm.getIntData("totalplays"));
			Assert.Equal("", Program.Screens());
			Assert.Contains("The game will close momentarily.", Scene.Log);
			EngineHost.Wait(5.1f);
			Assert.True(EngineHost.QuitCalled);
		}
		finally
		{
			IAB_Manager.Instance.ItemDetailsList.Clear();
			GoogleIAB.Instance().Consume("bought_car_1");
		}
	}

	// A second click neither logs nor restarts the countdown; no quit before 5 s.
	[Fact]
	public void DebugWipeQuitsOnceAfterFiveSeconds()
	{
		Play.Start();
		DebugClear wipe = World.Make<DebugClear>("Wipe");
		wipe.SendMessage("OnClick");
		EngineHost.Wait(3);
		int mark = Play.Mark;
		wipe.SendMessage("OnClick");
		Assert.DoesNotContain("close momentarily", Play.Since(mark));
		EngineHost.Wait(1.9f);
		Assert.False(EngineHost.QuitCalled);
		EngineHost.Wait(0.2f);
		Assert.True(EngineHost.QuitCalled);
	}

	// The hidden log overlay reopens on the tap code and lists messages.
	[Fact]
	public void TapCodeReopensTheLogOverlay()
	{
		Play.Start();
		Debug.Log("hello overlay");
		EngineHost.RunFrame();
		Assert.DoesNotContain(Title, EngineHost.GuiTexts);
		// 1: x in the middle band only, 2: neither, 3: both, 4: y only (y from the bottom)
		foreach (char c in "1234223432344234")
		{
			EngineHost.ReleaseMouse(c == '1' || c == '3' ? 800 : 100, c == '3' || c == '4' ? 500 : 100);
			EngineHost.RunFrame();
		}
		Assert.Contains(Title, EngineHost.GuiTexts);
		Assert.Equal(2, Rows("Log hello overlay"));
	}

	// 20 rows at most, the sixth identical message dropped, "Editor:" lines not listed.
	[Fact]
	public void LogOverlayLimits()
	{
		Play.Start();
		DebugLogger.forceOpen();
		for (int i = 0; i < 25; i++)
			Debug.Log("m" + i);
		Debug.Log("Editor: hidden");
		for (int i = 0; i < 7; i++)
			Debug.Log("same");
		EngineHost.RunFrame();
		Assert.Equal(40, Rows(""));
		Assert.Equal(10, Rows(" Log same"));
		Assert.Contains("** Log m10", EngineHost.GuiTexts);
		Assert.Equal(0, Rows(" Log m9"));
		Assert.Equal(0, Rows("Editor: hidden"));
		Assert.Contains("Repeated message clamped! x 5", EngineHost.GuiTexts);
	}

	// Clear, Move, Hide Cam/Unhide, Screenie, CARSTUFF and Close.
	[Fact]
	public void LogOverlayButtons()
	{
		Play.Start();
		DebugLogger.forceOpen();
		GameObject cam = new GameObject("Cam");
		cam.AddComponent<Camera>();
		Directory.CreateDirectory(ShotDir);
		string[] before = Directory.GetFiles(ShotDir);
		Press(1110, 80);	// Clear
		Assert.Equal(0, Rows(""));
		Debug.Log("pick me");
		Press(20, 90);	// the row: its stack trace shown under it
		Assert.Contains(EngineHost.GuiTexts, t => t.Contains("   at "));
		Debug.Log("next");	// a new message drops the selection
		EngineHost.RunFrame();
		Assert.DoesNotContain(EngineHost.GuiTexts, t => t.Contains("   at "));
		Press(950, 80);	// Move: the buttons go 288 down
		Press(1025, 428);	// Hide Cam
		Assert.False(cam.activeSelf);
		Assert.Contains("Unhide", EngineHost.GuiTexts);
		Press(1025, 428);	// Unhide
		Assert.True(cam.activeSelf);
		Press(950, 368);	// Move back
		int mark = Play.Mark;
		Press(1195, 140);	// Screenie
		string[] shots = Directory.GetFiles(ShotDir).Except(before).ToArray();
		Array.ForEach(shots, File.Delete);
		Assert.Single(shots);
		Assert.Contains("Screenie Attempted...", Play.Since(mark));
		Press(1165, 200);	// CARSTUFF
		EngineHost.Wait(0.1f);
		Assert.Equal("scene_Main", Application.loadedLevelName);
		Assert.Equal("Debug_Prefab(Clone)", Program.Screens());
		Press(1220, 80);	// Close
		Assert.DoesNotContain(Title, EngineHost.GuiTexts);
		DebugLogger.Instance.allowReopen = false;
		DebugLogger.forceOpen();
		Press(1220, 80);	// Close now turns it off for good
		DebugLogger.forceOpen();
		EngineHost.RunFrame();
		Assert.DoesNotContain(Title, EngineHost.GuiTexts);
	}

	static MenuControl Button(string name, string screenName)
	{
		MenuControl b = World.Make<MenuControl>(name, m => { m.gameObject.AddComponent<GUITexture>(); m.screenName = screenName; });
		EngineHost.RunFrame();
		return b;
	}

	// A level button loads its level through tik, with ads.
	[Fact]
	public void LevelButtonLoadsItsLevel()
	{
		Play.Start();
		tik.ll[2] = false;
		MenuControl b = Button("Level3", "level 3");
		int mark = Play.Mark;
		b.gameObject.SendMessage("OnMouseUp");
		Assert.Equal("3", Application.loadedLevelName);
		Assert.Equal("3", tik.Instance.curLevel);
		Assert.Equal(Color.green, b.guiTexture.color);
		Assert.True(tik.ll[2]);
		foreach (string s in new[] { "Interstitial shown", "IAS: main banners reset", "Banner hidden" })
			Assert.Contains(s, Play.Since(mark));
	}

	// Every level: its own name and flag, ads only the first time; lvl_next "7" → "8"; EXPLORE.
	[Fact]
	public void LevelMenuRules()
	{
		Play.Start();
		MenuControl b = Button("Level", "");
		for (int n = 1; n <= 20; n++)
		{
			Array.Clear(tik.ll, 0, tik.ll.Length);
			b.screenName = "level " + n;
			int mark = Play.Mark;
			b.gameObject.SendMessage("OnMouseUp");
			b.gameObject.SendMessage("OnMouseUp");
			Assert.Equal(n.ToString(), Application.loadedLevelName);
			Assert.Equal(n - 1, Array.IndexOf(tik.ll, true));
			Assert.Equal(1, tik.ll.Count(f => f));
			Assert.Equal(1, Play.Count("IAS: main banners reset", mark));
		}
		Array.Clear(tik.ll, 0, tik.ll.Length);
		tik.Instance.loadLevel("7");
		b.screenName = "lvl_next";
		int m = Play.Mark;
		b.gameObject.SendMessage("OnMouseUp");
		Assert.Equal("8", Application.loadedLevelName);
		Assert.Contains("IAS: main banners reset", Play.Since(m));
		Button("EXPLORE", "menu").gameObject.SendMessage("OnMouseUp");
		Assert.Equal("explore", Application.loadedLevelName);
	}

	static UICONTROL Ui(string screenName, GameObject game = null, GameObject menu = null)
	{
		UICONTROL u = World.Make<UICONTROL>("Ui", c => { c.ScreenName = screenName; c.game = game; c.menu = menu; });
		EngineHost.RunFrame();
		return u;
	}

	// Play shows the advert and loads scene 1.
	[Fact]
	public void PlayButtonLoadsTheGame()
	{
		Play.Start();
		UICONTROL play = Ui("play");
		int mark = Play.Mark;
		play.gameObject.SendMessage("click");
		Assert.Equal(1, Application.loadedLevel);
		foreach (string s in new[] { "Interstitial shown", "IAS: main banners reset", "Banner hidden" })
			Assert.Contains(s, Play.Since(mark));
	}

	// Back from the garage skips the menu once; play2 swaps the panels in place.
	[Fact]
	public void MenuSkipAndPanelSwap()
	{
		GameManager gm = Play.Start();
		GameObject game = new GameObject("Game"), menu = new GameObject("Menu");
		game.SetActive(false);
		gm.setIntData("from_garage", 1);
		Ui("", game, menu);
		Assert.True(game.activeSelf);
		Assert.False(menu.activeSelf);
		Assert.Equal(0, gm.getIntData("from_garage"));
		game.SetActive(false);
		menu.SetActive(true);
		UICONTROL play2 = Ui("play2", game, menu);
		Assert.True(menu.activeSelf);
		play2.gameObject.SendMessage("click");
		Assert.True(game.activeSelf);
		Assert.False(menu.activeSelf);
	}

	// The game's ui and a pre-close window over it (its own window object).
	static GameObject PreClose(out preCloseWindow window)
	{
		GameObject ui = new GameObject("GameUi");
		World.Make<preclosefix>("Fix", f => f.ui = ui);
		EngineHost.RunFrame();
		window = World.Make<preCloseWindow>("PreClose", w => w.selfWindow = w.gameObject);
		EngineHost.RunFrame();
		return ui;
	}

	// The ui is hidden while the window is up; Escape brings it back.
	[Fact]
	public void QuitConfirmHidesTheUiUntilEscape()
	{
		Play.Start();
		preCloseWindow window;
		GameObject ui = PreClose(out window);
		Assert.False(ui.activeSelf);
		int mark = Play.Mark;
		Play.Key(KeyCode.Escape);
		EngineHost.RunFrame();
		Assert.True(ui.activeSelf);
		Assert.False(window.gameObject.activeSelf);
		Assert.Contains("IAS: backscreen banners reset", Play.Since(mark));
		Backscreen_Manager.Instance.closeWindow();	// Escape opened the menu's back screen too
	}

	// The close_preclose menu button does what Escape does.
	[Fact]
	public void ClosePrecloseButtonClosesTheWindow()
	{
		Play.Start();
		preCloseWindow window;
		GameObject ui = PreClose(out window);
		Button("Close", "close_preclose").gameObject.SendMessage("OnMouseUp");
		EngineHost.RunFrame();
		Assert.True(ui.activeSelf);
		Assert.False(window.gameObject.activeSelf);
	}
}
