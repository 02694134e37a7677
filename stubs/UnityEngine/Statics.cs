// Stand-in for UnityEngine (Unity 5): static services (Time, Input, Screen, Application, PlayerPrefs, Debug, WWW, Android bridge).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	// Time comes from the host's steps only, so runs repeat.
	public static class Time
	{
		static float scale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		public static float time { get { return (float)Host.T; } }
		public static float realtimeSinceStartup { get { return (float)Host.UT; } }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		Escape = 27,
		Alpha1 = 49, Alpha2
	}

	// What the host pressed holds for exactly one frame.
	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendKeys = new HashSet<KeyCode>();
		internal static bool mouse, pendMouse;
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// This is true whenever the key is in the frame's set, the same as GetKeyDown, unlike
		/// Unity, where it is true only in the frame the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1242 by 2208, unlike Unity, which reports the real window or
		/// display size.
		/// </summary>
		public static int width { get; } = 1242;
		public static int height { get; } = 2208;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		public static NetworkReachability internetReachability { get; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get { return Host.SceneName(loadedLevel); } }
		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { level = index };
			if (Host.SceneName(index) == "") Host.Log("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else Host.ops.Add(op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(string levelName) { return LoadLevelAsync(Host.SceneIndex(levelName)); }
		public static void OpenURL(string url) { Host.Log("OpenURL " + url); }
		/// <summary>
		/// Quit only logs and sets a flag for the host, unlike a Unity player, which closes the
		/// application.
		/// </summary>
		public static void Quit() { Host.Log("Quit"); Host.QuitRequested = true; }
	}

	public static class QualitySettings
	{
		internal static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
	}

	// In memory only.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T>(string key, T def) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Debug
	{
		static string S(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Host.Log(S(message)); }
		/// <summary>
		/// Warnings and errors go to the same log as Log, unlike Unity, which marks them with their
		/// own level.
		/// </summary>
		public static void LogWarning(object message) { Host.Log(S(message)); }
		public static void LogError(object message) { Host.Log(S(message)); }
		public static bool isDebugBuild { get { return false; } } // the host runs as a release build
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
	}

	// The GET runs at once, in the constructor (10 s timeout).
	public class WWW : CustomYieldInstruction
	{
		public string text { get; private set; }
		public string error { get; private set; }
		public override bool keepWaiting { get { return false; } }
		public WWW(string url)
		{
			text = "";
			// a client a request, so no kept-alive connection outlives the server
			try
			{
				using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				var r = client.GetAsync(url).GetAwaiter().GetResult();
				var bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				text = System.Text.Encoding.UTF8.GetString(bytes);
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}
	}

	// No Java VM here: each call is printed.
	public class AndroidJavaClass : IDisposable
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string methodName, params object[] args)
		{
			Host.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}
		public void Dispose() { }
	}
}
