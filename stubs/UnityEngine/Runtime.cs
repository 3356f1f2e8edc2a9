// Plain stand-in for the Unity engine: time, the keyboard, the log, the application and screen settings,
// PlayerPrefs (kept in a file), Resources (files beside the program), layers and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Engine time; every frame has the host's fixed length, so runs are repeatable.</summary>
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Equals deltaTime in this stub; Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

		internal static void BeginFrame(float length)
		{
			frameCount++;
			unscaledDeltaTime = length;
			// Real time advances by the host's frame length here, not by the wall clock as in
			// Unity.
			realtimeSinceStartup += length;
			deltaTime = length * timeScale;
			time += deltaTime;
		}
		internal static void BeginFixed() { deltaTime = fixedDeltaTime; }
		internal static void EndFixed(float frameDelta) { deltaTime = frameDelta; }
		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = levelLoadTime = 0;
			frameCount = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	/// <summary>The keyboard, a device the host drives: keys it holds are down from the next frame on.</summary>
	public static class Input
	{
		static HashSet<KeyCode> wanted = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

		/// <summary>Host: holds a key down, or lets it go, from the next frame.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) wanted.Add(key); else wanted.Remove(key);
		}
		/// <summary>Host: lets every key go.</summary>
		public static void ReleaseAll() { wanted.Clear(); }

		internal static void BeginFrame()
		{
			before = now;
			now = new HashSet<KeyCode>(wanted);
		}

		public static bool GetKey(KeyCode key) { return now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
		public static bool anyKey { get { return now.Count > 0; } }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	/// <summary>The log, written to the console.</summary>
	public static class Debug
	{
		static void Write(LogType type, string message, string trace = "")
		{
			Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
			Application.Logged(message, trace, type);
		}
		public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null"); }
		/// <summary>
		/// context is ignored in this stub; Unity uses it to point at the object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null"); }
		public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null"); }
		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0, bool depthTest = true) { }
	}

	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Switch }

	public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Logged(string message, string trace, LogType type) { logMessageReceived?.Invoke(message, trace, type); }

		/// <summary>Set once the game has asked to quit; the host ends the program.</summary>
		public static bool isQuitting { get; internal set; }
		public static void Quit()
		{
			PlayerPrefs.Save();
			isQuitting = true;
		}
		public static int targetFrameRate { get; set; } = -1;
		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}
		public static SystemLanguage systemLanguage
		{
			get {
				CultureInfo c = CultureInfo.CurrentUICulture;
				switch (c.TwoLetterISOLanguageName) {
					case "ja": return SystemLanguage.Japanese;
					case "de": return SystemLanguage.German;
					case "es": return SystemLanguage.Spanish;
					case "ko": return SystemLanguage.Korean;
					case "fr": return SystemLanguage.French;
					case "it": return SystemLanguage.Italian;
					case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
					// Any language not listed gives English here, where Unity reports that
					// language or Unknown.
					default: return SystemLanguage.English;
				}
			}
		}
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	/// <summary>The window: a size and a full-screen flag, nothing drawn; kept between starts, as the Unity player keeps them (in PlayerPrefs, under keys of its own).</summary>
	public static class Screen
	{
		const string widthKey = "Screen Width", heightKey = "Screen Height", fullScreenKey = "Screen Full";
		public static int width { get { return PlayerPrefs.GetInt(widthKey, 1280); } private set { PlayerPrefs.SetInt(widthKey, value); } }
		public static int height { get { return PlayerPrefs.GetInt(heightKey, 720); } private set { PlayerPrefs.SetInt(heightKey, value); } }
		public static bool fullScreen { get { return PlayerPrefs.GetInt(fullScreenKey, 0) == 1; } set { PlayerPrefs.SetInt(fullScreenKey, value ? 1 : 0); } }
		/// <summary>
		/// When windowed, this stub gives a fixed 1920 x 1080 at 60Hz; Unity gives the display's
		/// real mode.
		/// </summary>
		public static Resolution currentResolution { get { return fullScreen ? new Resolution { width = width, height = height, refreshRate = 60 } : new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
		/// <summary>
		/// preferredRefreshRate is ignored and no window is resized; only the saved width, height
		/// and full-screen values change.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	/// <summary>Saved settings, kept in one file; PLAYERPREFS_DIR names its folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file;
		static bool hooked;

		internal static void Open(string folder)
		{
			if (!hooked) {
				hooked = true;
				AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
			}
			folder = folder ?? Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
			file = Path.Combine(folder, "playerprefs.txt");
			values = new Dictionary<string, object>();
			if (!File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file)) {
				string[] p = line.Split('\t');
				if (p.Length != 3)
					continue;
				string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
				if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		static Dictionary<string, object> Values
		{
			get {
				if (values == null)
					Open(null);
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (values == null)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
				+ Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>Loads data files from the Resources folder beside the program.</summary>
	public static class Resources
	{
		/// <summary>
		/// Only files with the listed text extensions are found, and each loads as a TextAsset, so
		/// asking for any other type gives null; Unity loads assets of every type.
		/// </summary>
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static Object Load(string path)
		{
			foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" }) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	/// <summary>A set of layers as a bit mask; the layer names are a fixed table.</summary>
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Ground", "Player", "PlayerHitbox", "Enemies", "NoPlayerCollide", "SoftCollision", "Bullets" };
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
		public static int GetMask(params string[] layerNames) { return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
	}
}
