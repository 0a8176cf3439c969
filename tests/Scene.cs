using System;
using System.IO;
using UnityEngine;

// Plays the engine's part for the tests: the example's menu scene, with the log captured.
static class Scene
{
	public static StringWriter log;

	// Fresh saved data, the menu scene built and its first frame run.
	public static GameManager Start(bool freshData = true)
	{
		if (freshData)
			PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Capture();
		Program.BuildMenuScene();
		EngineHost.RunFrame();
		return GameManager.Instance;
	}

	public static string Log { get { return log.ToString(); } }

	// The log from here on.
	public static StringWriter Capture()
	{
		log = new StringWriter();
		Console.SetOut(log);
		return log;
	}
}
