// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, PlayerPrefs (kept in a file of the player's
// data folder), Screen (1280x720), Input and the small runtime settings; not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeSinceLevelLoad, unscaledDeltaTime;
		public static float fixedDeltaTime = EngineLoop.FrameTime;
		public static float timeScale = 1f;
		public static int frameCount;
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			// This advances by the step given rather than by wall-clock time, as Unity's does.
			realtimeSinceStartup += step;
			deltaTime = step * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f; timeScale = 1f; frameCount = 0; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild = true;
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void Log(object message, Object context) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogError(object message, Object context) { Write(message, LogType.Error); }
		public static void LogException(Exception ex) { Write(ex, LogType.Exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine("[" + type + "] " + text);
			string stack = type == LogType.Exception ? ((message as Exception)?.StackTrace ?? "") : "";
			foreach (Application.LogCallback cb in Application.logCallbacks.ToArray()) cb(text, stack, type);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static readonly List<LogCallback> logCallbacks = new List<LogCallback>();

		/// <summary>
		/// This is a fixed Android value that CaptureScreenshot depends on, whereas Unity reports
		/// the platform the game actually runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string dataPath = FindGameFolder();
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "player-data");
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "Data", "StreamingAssets"); } }
		public static string loadedLevelName = "";
		public static bool isPlaying = true, isEditor = false, runInBackground;
		public static int targetFrameRate = -1;
		public static string unityVersion = "4.6.0";
		// What the player asked the device to do that a console cannot: the last URL opened, a quit request.
		public static string lastOpenedURL;
		public static bool quitRequested;

		public static bool isLoadingLevel { get { return EngineLoop.IsLoading; } }
		public static void LoadLevel(string name) { EngineLoop.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); EngineLoop.LoadLevel(name, op); return op; }
		public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		// One handler at a time, as in Unity 4: a new one (or null) replaces the last.
		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallbacks.Clear();
			if (handler != null) logCallbacks.Add(handler);
		}
		public static void CaptureScreenshot(string filename)
		{
			bool mobile = platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;	// on a device the name is under the data folder
			// The file holds a 1x1 texture's PNG rather than the rendered screen that Unity
			// captures.
			File.WriteAllBytes(Path.IsPathRooted(filename) && !mobile ? filename : Path.Combine(persistentDataPath, filename.TrimStart('/')), new Texture2D(1, 1).EncodeToPNG());
		}

		// The folder the game ships its Data/ from: the nearest one above this program holding Data/.
		static string FindGameFolder()
		{
			string env = Environment.GetEnvironmentVariable("GAME_DIR");
			if (!string.IsNullOrEmpty(env)) return env;
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				if (Directory.Exists(Path.Combine(dir.FullName, "Data")) && Directory.Exists(Path.Combine(dir.FullName, "stubs"))) return dir.FullName;
			return AppContext.BaseDirectory;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string s_loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null || s_loadedFrom != FilePath)
				{
					s_loadedFrom = FilePath;
					s_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) s_values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return s_values;
			}
		}
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// All values share one string store, so an int read here also works on a key set by
		/// SetString with digits, and SetInt values read back through GetString; Unity keeps each
		/// key's type and returns the default on a mismatch.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(GetString(key, null), out v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return float.TryParse(GetString(key, null), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + Uri.EscapeDataString(kv.Value)));
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
		public static bool fullScreen;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
	public static class SystemInfo
	{
		public static string graphicsDeviceName = "Adreno (TM) 330";
		public static string deviceUniqueIdentifier = "player-device";
		public static string deviceModel = "Player";
		public static string operatingSystem = "Android OS";
	}
	public static class QualitySettings { public static int vSyncCount, masterTextureLimit; }
	// The editor's file helper, as the game calls it: deletes a file or a folder.
	public static class FileUtil
	{
		public static bool DeleteFileOrDirectory(string path)
		{
			if (File.Exists(path)) { File.Delete(path); return true; }
			if (Directory.Exists(path)) { Directory.Delete(path, true); return true; }
			return false;
		}
	}
	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
	public struct LocationInfo { public float latitude, longitude, altitude; }
	// The device has no location fix here: the service starts and fails, as with location switched off.
	public class LocationService
	{
		public LocationServiceStatus status = LocationServiceStatus.Stopped;
		public bool isEnabledByUser;
		public LocationInfo lastData;
		public void Start() { status = LocationServiceStatus.Failed; }
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}
	/// <summary>
	/// This returns true without contacting the host, whereas Unity fetches the socket policy from
	/// it and reports whether that worked.
	/// </summary>
	public static class Security { public static bool PrefetchSocketPolicy(string ip, int port) { return true; } }
	public static class Caching
	{
		public static bool ready = true;
		/// <summary>
		/// This always reports false here, whereas Unity checks its download cache.
		/// </summary>
		public static bool IsVersionCached(string url, int version) { return false; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0 = 323, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}
	public enum IMECompositionMode { Auto, On, Off }

	// Keys and the pointer as the host sets them; nothing is pressed unless the host says so.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static IMECompositionMode imeCompositionMode;
		public static bool multiTouchEnabled, anyKeyDown;
		public static Vector3 acceleration;
		public static readonly LocationService location = new LocationService();
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return keysDown.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return keysUp.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButton(int button) { return keysHeld.Contains(KeyCode.Mouse0 + button); }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// This always returns 0 for any name, whereas Unity reads the axis from its input settings
		/// and throws for a name that is not set up.
		/// </summary>
		public static float GetAxis(string name) { return 0f; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
