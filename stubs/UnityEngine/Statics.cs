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
		public static float unscaledTime { get { return (float)Host.UT; } }
		public static float realtimeSinceStartup { get { return (float)Host.UT; } }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	// What the host pressed holds for exactly one frame.
	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendKeys = new HashSet<KeyCode>();
		internal static bool mouse, pendMouse;
		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1242;
		public static int height { get; set; } = 2208;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public static class Application
	{
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get { return Host.SceneName(loadedLevel); } }
		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		public static void LoadLevel(string name) { Host.LoadLevel(Host.SceneIndex(name)); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { level = index };
			if (Host.SceneName(index) == "") Host.Log("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else Host.ops.Add(op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(string levelName) { return LoadLevelAsync(Host.SceneIndex(levelName)); }
		public static void OpenURL(string url) { Host.Log("OpenURL " + url); }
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
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void Save() { }
	}

	public static class Debug
	{
		static string S(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Host.Log(S(message)); }
		public static void LogWarning(object message) { Host.Log(S(message)); }
		public static void LogError(object message) { Host.Log(S(message)); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
	}

	// The GET runs at once, in the constructor (10 s timeout).
	public class WWW : CustomYieldInstruction
	{
		public readonly string url;
		public string text { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return false; } }
		public WWW(string url)
		{
			this.url = url;
			text = "";
			// a client a request, so no kept-alive connection outlives the server
			try
			{
				using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				var r = client.GetAsync(url).GetAwaiter().GetResult();
				bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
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
