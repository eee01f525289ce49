// Stand-in for the game engine's static services (not served by any registry): time, the
// application, logging, PlayerPrefs in a plain text file, the screen and the host's input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, BackQuote, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Time
	{
		// Each frame is 0.02 s unscaled.
		const float Frame = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static void Reset() { timeScale = 1; deltaTime = 0; }
		internal static void Step()
		{
			// deltaTime is a fixed 0.02 s times timeScale on each step, and realtimeSinceStartup
			// grows by 0.02 per step; Unity measures real elapsed time for both.
			deltaTime = Frame * timeScale;
			realtimeSinceStartup += Frame;
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static bool isPlaying { get; set; } = true;
		public static string dataPath { get; set; } = ".";
		public static int loadedLevel { get { return Host.loadedLevel; } }
		public static string loadedLevelName { get { return Host.loadedLevelName; } }
		public static void LoadLevel(int index) { Host.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static void Quit() { Host.Quit(); }
		/// <summary>
		/// Only prints the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { System.Console.WriteLine("OpenURL " + url); }
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace ?? ""); }

		static void Write(object message, LogType type, string stackTrace = "")
		{
			string text = message == null ? "Null" : message.ToString();
			Host.log.Add(new KeyValuePair<LogType, string>(type, text));
			System.Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.logCallback?.Invoke(text, stackTrace, type);
		}
	}

	public static class PlayerPrefs
	{
		static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		internal static void Open(string file)
		{
			path = file;
			values = null;
		}

		static Dictionary<string, string> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int eq = line.IndexOf('=');
						if (eq > 0)
							values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
		}
		public static void SetInt(string key, int value)
		{
			Values()[key] = value.ToString();
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static bool fullScreen { get; set; } = true;
		// The display's modes; the host sets them.
		public static Resolution[] resolutions { get; set; } = new Resolution[0];
		public static Resolution currentResolution { get; set; } = new Resolution { width = 1024, height = 768, refreshRate = 60 };
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
			System.Console.WriteLine("Resolution " + width + "x" + height + (fullscreen ? " fullscreen" : " windowed"));
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The host presses and releases at GUI points (origin top left).
	public static class Input
	{
		static bool down, up, held;
		static Vector2 point;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Vector2 guiPoint { get { return point; } }
		internal static bool released { get { return up; } }

		internal static void Clear()
		{
			down = up = false;
			keys.Clear();
		}
		internal static void Press(Vector2 p) { point = p; down = held = true; }
		internal static void Release(Vector2 p) { point = p; up = true; held = false; }
		internal static void KeyDown(KeyCode key) { keys.Add(key); }

		static bool Mouse { get { return Application.platform != RuntimePlatform.IPhonePlayer; } }
		public static Vector3 mousePosition { get { return new Vector3(point.x, Screen.height - point.y, 0); } }
		/// <summary>
		/// Buttons other than 0 always read false here, unlike Unity, which also reports the right
		/// and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Mouse && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Mouse && up; }
		public static bool GetMouseButton(int button) { return button == 0 && Mouse && held; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch[] touches
		{
			get
			{
				if (Mouse || !(down || up))
					return new Touch[0];
				// A press gives one Began touch and a release gives one Ended touch; unlike Unity,
				// no Moved or Stationary phase is ever reported, and only one touch exists.
				return new[] { new Touch { position = new Vector2(point.x, Screen.height - point.y), phase = down ? TouchPhase.Began : TouchPhase.Ended } };
			}
		}
	}
}
