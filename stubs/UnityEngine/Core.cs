// Stand-in for the Unity engine (UnityEngine): Time (simulated, a fixed step a frame), Debug (to standard
// output), Screen (GAME_SCREEN), Application (paths under Assets/ beside the program, GAME_PERSISTENT_DIR,
// GAME_LANGUAGE, scene loads through the host's scene list) and PlayerPrefs (a file in the persistent folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 30f;
		internal static int s_FrameCount;
		static float s_Time, s_Realtime, s_TimeScale = 1f;
		internal static float s_TimeSinceLevelLoad;
		public static float deltaTime { get { return FrameStep * s_TimeScale; } }
		public static float unscaledDeltaTime { get { return FrameStep; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return s_Time; } }
		/// <summary>
		/// This gives the frame's time, unlike Unity, where fixedTime is the time at which the
		/// latest FixedUpdate step started.
		/// </summary>
		public static float fixedTime { get { return s_Time; } }
		public static float unscaledTime { get { return s_Realtime; } }
		public static float realtimeSinceStartup { get { return s_Realtime; } }
		public static int frameCount { get { return s_FrameCount; } }
		internal static void Advance() { s_Time += deltaTime; s_TimeSinceLevelLoad += deltaTime; s_Realtime += FrameStep; }
		internal static void ResetClock() { s_Time = s_Realtime = s_TimeSinceLevelLoad = 0f; s_FrameCount = 0; s_TimeScale = 1f; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Where log lines go; standard output unless the host points it elsewhere.</summary>
		public static TextWriter Output = Console.Out;
		static void Write(LogType type, string message, string stack)
		{
			string prefix = type == LogType.Log ? "" : type + ": ";
			lock (Output) Output.WriteLine(prefix + message);
			Application.RaiseLog(message, stack ?? "", type);
		}
		static string Text(object m) { return m == null ? "Null" : (m is Object o && !o ? "null" : m.ToString()); }
		public static void Log(object message) { Write(LogType.Log, Text(message), null); }
		/// <summary>
		/// The context object is ignored here, and so are those of the overloads below; Unity uses
		/// it to highlight that object in the Editor console.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(LogType.Warning, Text(message), null); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write(LogType.Error, Text(message), null); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace); }
		public static void LogException(Exception e, Object context) { LogException(e); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Text(message), null); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class Screen
	{
		static int s_Width = -1, s_Height;
		static void Read()
		{
			if (s_Width > 0) return;
			// These are fixed values unless GAME_SCREEN holds a well-formed size such as
			// 1080x1920, whereas Unity reports the real display's size.
			s_Width = 720; s_Height = 1280;
			var v = Environment.GetEnvironmentVariable("GAME_SCREEN");
			if (!string.IsNullOrEmpty(v))
			{
				var p = v.ToLowerInvariant().Split('x');
				int w, h;
				if (p.Length == 2 && int.TryParse(p[0], out w) && int.TryParse(p[1], out h)) { s_Width = w; s_Height = h; }
			}
		}
		public static int width { get { Read(); return s_Width; } }
		public static int height { get { Read(); return s_Height; } }
		/// <summary>Turns the simulated device: width and height swap when the orientation's kind changes.</summary>
		public static ScreenOrientation orientation
		{
			get { return width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait; }
			set
			{
				bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
				if (value == ScreenOrientation.AutoRotation || value == ScreenOrientation.Unknown) return;
				if (landscape != (width > height)) { int w = s_Width; s_Width = s_Height; s_Height = w; }
			}
		}
		internal static void ResetSize() { s_Width = -1; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		static LogCallback s_Legacy;
		internal static void RaiseLog(string condition, string stack, LogType type)
		{
			logMessageReceived?.Invoke(condition, stack, type);
			s_Legacy?.Invoke(condition, stack, type);
		}

		/// <summary>The game's data folder: Assets/ copied beside the built program.</summary>
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "dance-stage");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>
		/// These are fixed values in this stub: the platform is always Android, isPlaying is always
		/// true and the version is always "1.0.0". Unity reports the running platform, the play
		/// state and the build's version.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0.0"; } }
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage lang;
				var v = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				// The language comes only from GAME_LANGUAGE, falling back to English, whereas
				// Unity reads the device's language.
				return !string.IsNullOrEmpty(v) && Enum.TryParse(v, true, out lang) ? lang : SystemLanguage.English;
			}
		}
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string loadedLevelName { get { return Engine.LoadedScene; } }
		public static void LoadLevel(string name) { Engine.RequestSceneLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestSceneLoad(name, true); }
		/// <summary>Opening a page is the device's work: the stand-in logs the address.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// This only logs and sets Quitting, while Unity closes the running player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Quitting = true; }
		public static bool Quitting;
		/// <summary>The renderer's part: writes a blank PNG of the screen's size (a relative name goes under persistentDataPath).</summary>
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		public static void CaptureScreenshot(string filename, int superSize)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			var tex = new Texture2D(Screen.width * Mathf.Max(1, superSize), Screen.height * Mathf.Max(1, superSize));
			File.WriteAllBytes(path, tex.EncodeToPNG());
		}
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store s_Store;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Store Data
		{
			get
			{
				if (s_Store == null)
				{
					try { s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store(); }
					catch (Exception) { s_Store = new Store(); }
				}
				return s_Store;
			}
		}
		/// <summary>Drops the loaded values, so the next read comes from the file (a new launch).</summary>
		public static void Reload() { s_Store = null; }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
		static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }
		/// <summary>
		/// Each Set writes the whole file at once, whereas Unity keeps changes in memory until Save
		/// is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
	}
}
