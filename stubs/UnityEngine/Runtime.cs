// Stand-in for the Unity engine's runtime services: Time, Application, PlayerPrefs, Resources,
// Input, Screen, Debug, GUI, AsyncOperation, and the host-side API that runs the player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Clock, platform, prefs, assets and GUI here read state that Host sets, so a test decides
	/// reachability, clicks and which assets exist.
	/// </summary>
	public static class Time
	{
		static float delta;
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : delta; } internal set { delta = value; } }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333f;
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress here is 0.9 until the load is done and then 1, with none of Unity's gradual
		/// rise from 0.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0.9f; } }
		public bool allowSceneActivation = true;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Fixed to Android here, and isEditor to false, where Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability { get { return Host.reachability; } }
		public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Data"); } }
		/// <summary>
		/// Both paths come from the process's current directory in this stub, not from the player's
		/// install and data folders as in Unity.
		/// </summary>
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
		public static int targetFrameRate = 30;
		public static bool runInBackground;
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(Host.sceneOrder[index]); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingLevel = name;
			return Engine.pendingOp = new AsyncOperation();
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Host.sceneOrder[index]); }
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); Host.openedUrls.Add(url); }
		public static void Quit() { Host.Quit(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		/// <summary>
		/// Prefs live in a tab-separated text file named by PLAYERPREFS_FILE and are loaded on
		/// first use, not in Unity's platform storage.
		/// </summary>
		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] p = line.Split('\t');
					if (p.Length < 3) continue;
					string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
					if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
					else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
					else values[key] = v;
				}
				return values;
			}
		}
		static T Get<T>(string key, T d) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : d; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int d) { return Get(key, d); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float d) { return Get(key, d); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string d) { return Get(key, d); }
		public static void SetInt(string key, int v) { Values[key] = v; }
		public static void SetFloat(string key, float v) { Values[key] = v; }
		public static void SetString(string key, string v) { Values[key] = v ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
				Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}
		internal static void Reload() { values = null; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.Asset(path); }
		public static Object Load(string path, Type t) { Object o = Host.Asset(path); return t.IsInstanceOfType(o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Host.Asset(path) as T; }
		/// <summary>
		/// Does nothing and returns void here, where Unity returns an AsyncOperation and frees
		/// unreferenced assets.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Screen
	{
		/// <summary>
		/// Plain writable fields with fixed values, where Unity's width and height are read-only
		/// and report the real screen.
		/// </summary>
		public static int width = 1280, height = 720;
		public static float dpi = 320;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
		public static int sleepTimeout;
	}
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Debug
	{
		/// <summary>
		/// Not in Unity: when set, Log and LogWarning print nothing, while errors and exceptions
		/// still reach standard error.
		/// </summary>
		public static bool quiet;
		public static void Log(object m) { if (!quiet) Console.WriteLine(m); }
		public static void Log(object m, Object context) { Log(m); }
		public static void LogWarning(object m) { Log("Warning: " + m); }
		public static void LogWarning(object m, Object context) { LogWarning(m); }
		public static void LogError(object m) { Console.Error.WriteLine("Error: " + m); }
		public static void LogError(object m, Object context) { LogError(m); }
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		public static void Break() { }
	}

	public static class GUI
	{
		/// <summary>
		/// Returns true only for a click the host queued on this exact label, and uses that click
		/// up; the rectangle is ignored, unlike Unity, which tests the pointer against it.
		/// </summary>
		public static bool Button(Rect r, string label)
		{
			Host.guiLabels.Add(label);
			if (Host.clickLabel != label) return false;
			Host.clickLabel = null;
			return true;
		}
		public static void Label(Rect r, string text) { Host.guiLabels.Add(text); }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	// The host-side API: what the Unity player itself does. Used by the player program and the tests.
	public static class Host
	{
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<string> sceneOrder = new List<string>();
		static Dictionary<string, Func<Object>> assetMakers = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static string clickLabel;
		internal static List<string> guiLabels = new List<string>();
		public static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static List<string> errors = new List<string>();
		public static List<string> openedUrls = new List<string>();
		public const float Step = 1f / 30f;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
		public static void RegisterAsset(string path, Func<Object> make) { assetMakers[path] = make; }
		public static IEnumerable<string> SceneNames { get { return sceneOrder; } }

		// The asset registered under a path, built once with no messages run (a prefab is not in the scene).
		public static Object Asset(string path)
		{
			Object o;
			if (assets.TryGetValue(path, out o) && o != null) return o;
			Func<Object> make;
			if (!assetMakers.TryGetValue(path, out make)) return null;
			return assets[path] = MakeAsset(make);
		}
		public static T MakeAsset<T>(Func<T> make) where T : Object
		{
			bool was = Engine.buildingAsset;
			Engine.buildingAsset = true;
			try { return make(); }
			finally { Engine.buildingAsset = was; }
		}

		// Clears every object and the clock, then loads the first scene.
		public static void Start(string scene)
		{
			Engine.Reset();
			background = false;
			errors.Clear();
			LoadNow(scene);
		}
		public static void LoadNow(string scene) { Engine.LoadScene(scene); }
		static bool background;
		// No frames run while the app is in the background.
		public static void Frame() { if (!background) Engine.Frame(Step); }
		// Frames for that many seconds, or until the given condition holds.
		public static void Run(float seconds, Func<bool> until = null) { for (int i = 0; i < Mathf.CeilToInt(seconds / Step - 0.001f) && (until == null || !until()); i++) Frame(); }
		public static void Touch(Vector2 p) { Input.Press(p); }
		public static void Key(KeyCode k) { Input.keysDown.Add(k); }
		public static void ClickGUI(string label) { clickLabel = label; }
		// Runs an action in the next frame, before Update, as UI input is handled on the phone.
		public static void OnInput(Action a) { Engine.input.Add(a); }
		public static IEnumerable<string> GUILabels { get { return guiLabels; } }
		public static void Pause(bool paused) { background = paused; Engine.Broadcast("OnApplicationPause", paused); }
		public static void Quit() { Engine.Broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); }
		public static void ClearPrefs() { PlayerPrefs.Reload(); PlayerPrefs.DeleteAll(); }
		public static IEnumerable<GameObject> Objects { get { return Engine.Live(); } }
		public static string Scene { get { return Application.loadedLevelName; } }
		internal static void BeginGUI() { guiLabels.Clear(); }
	}
}
