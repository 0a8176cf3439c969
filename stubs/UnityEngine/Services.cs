// Stand-in for the Unity engine (not rebuilt): time, input, screen, saved preferences, the application and the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouseUp;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), name, true)); }
		/// <summary>
		/// Only button 0 can ever report a release here, while Unity reports buttons 1 and 2 as
		/// well.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0;
		}

		internal static void Clear()
		{
			keysDown.Clear();
			mouseUp = false;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	/// <summary>
	/// Kept in memory; Save writes every key to PlayerPrefs.txt in the working folder, which is read on first use.
	/// </summary>
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3)
								values[Uri.UnescapeDataString(parts[1])] = parts[0] == "i" ? (object)int.Parse(parts[2]) : Uri.UnescapeDataString(parts[2]);
						}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
				lines.Add((pair.Value is int ? "i\t" : "s\t") + Uri.EscapeDataString(pair.Key) + "\t" +
					(pair.Value is int ? pair.Value.ToString() : Uri.EscapeDataString((string)pair.Value)));
			System.IO.File.WriteAllLines(File, lines);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		internal static bool quitCalled;

		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get; private set; }

		// Scenes are not written: the load is recorded and logged, and no object is made or destroyed.
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			// A load by name always sets loadedLevel to -1 here, while Unity sets the scene's
			// build index.
			loadedLevel = -1;
			Debug.Log("Loaded level " + name);
		}

		public static void LoadLevel(int index)
		{
			loadedLevelName = index.ToString();
			loadedLevel = index;
			Debug.Log("Loaded level " + index);
		}

		/// <summary>
		/// Only a flag is set and play goes on here, while Unity closes the running player.
		/// </summary>
		public static void Quit() { quitCalled = true; }
		/// <summary>
		/// The address is only logged here, while Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Opened URL " + url); }

		// Nothing is rendered, so the screenshot is a blank picture of the screen's size.
		public static void CaptureScreenshot(string filename)
		{
			System.IO.File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), LogType.Log); }

		internal static void Write(string message, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
			if (Application.logCallback != null)
				Application.logCallback(message, new System.Diagnostics.StackTrace(2).ToString(), type);
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0, Mouse1, Mouse2
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
