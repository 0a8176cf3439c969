// The start: plays the engine's part. It builds the menu scene as the editor would, runs it, and takes
// the player's input from standard input: wait S, key NAME, tap X Y, send OBJECT METHOD [ARG].
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	// Objects are made inactive, filled in, then woken together, as a scene load does.
	public static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	public static GameObject BuildMenuScene()
	{
		EngineHost.Reset();
		GameObject agent = Make("AdmobAdAgent", typeof(AdControllerTop), typeof(IAS_Manager), typeof(AdInitialiser));
		agent.GetComponent<AdInitialiser>().bannerID = "banner-unit";
		agent.GetComponent<AdInitialiser>().interstitialID = "interstitial-unit";
		GameObject logger = Make("DebugLogger", typeof(DebugLogger));
		logger.GetComponent<DebugLogger>().startHidden = true;
		GameObject manager = Make("Manager", typeof(GameManager), typeof(Screen_Manager), typeof(Backscreen_Manager), typeof(ClearSettings), typeof(tik));
		GameManager gm = manager.GetComponent<GameManager>();
		foreach (FieldInfo f in typeof(GameManager).GetFields().Where(f => f.FieldType == typeof(GameObject) && !f.IsStatic))
			f.SetValue(gm, Make(f.Name));
		for (int i = 0; i < 2; i++)
		{
			GameObject car = Make("Vehicle" + i, typeof(Rigidbody), typeof(Motorcycle_Controller), typeof(CarDestroy));
			Make("Body").transform.parent = car.transform;
			car.transform.GetChild(0).gameObject.SetActive(true);
			gm.availableVehicles.Add(car);
		}
		agent.SetActive(true);
		logger.SetActive(true);
		manager.SetActive(true);
		return manager;
	}

	// The screens under the root UI.
	public static string Screens()
	{
		GameObject root = GameManager.Instance != null ? GameManager.Instance.UIContain : null;
		return root == null ? "" : string.Join(", ", Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).name));
	}

	static void Show(string command)
	{
		Console.WriteLine("> " + command + " | level: " + Application.loadedLevelName + " | screens: " + Screens() + (GameManager.lastCar ? " | car: " + GameManager.lastCar.name : "") + " | timeScale: " + Time.timeScale);
	}

	static object Arg(string text)
	{
		int i;
		bool b;
		if (int.TryParse(text, out i)) return i;
		if (bool.TryParse(text, out b)) return b;
		return text;
	}

	public static void Main()
	{
		BuildMenuScene();
		EngineHost.RunFrame();
		Show("start");
		string line;
		while (!EngineHost.QuitCalled && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			if (w[0] == "wait" && w.Length == 2)
				EngineHost.Wait(float.Parse(w[1]));
			else if (w[0] == "key" && w.Length == 2)
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			else if (w[0] == "tap" && w.Length == 3)
				EngineHost.ReleaseMouse(float.Parse(w[1]), float.Parse(w[2]));
			else if (w[0] == "send" && w.Length >= 3 && GameObject.Find(w[1]) != null)
				GameObject.Find(w[1]).SendMessage(w[2], w.Length == 4 ? Arg(w[3]) : null);
			else
				Console.WriteLine("? wait S | key NAME | tap X Y | send OBJECT METHOD [ARG] (active objects only)");
			Show(line);
		}
		// Unity writes PlayerPrefs when the player quits.
		PlayerPrefs.Save();
	}
}
