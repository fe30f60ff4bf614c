// Stands in for UnityEngine.Debug, Time, Application, Screen, PlayerPrefs (kept in a JSON file), the
// inspector attributes and the engine enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static partial class Debug
	{
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }

		public static void Log(object message) { Console.WriteLine("[Log] " + Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.WriteLine("[Exception] " + e); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static bool isDebugBuild { get { return false; } }
	}

	public static partial class Time
	{
		public static float time { get { return (float)Player.now; } }
		public static float deltaTime { get { return Player.frameTime; } }
		public static float unscaledTime { get { return (float)Player.now; } }
		public static float unscaledDeltaTime { get { return Player.frameTime; } }
		public static float realtimeSinceStartup { get { return (float)Player.now; } }
		public static float timeSinceLevelLoad { get { return (float)Player.now; } }
		public static int frameCount { get { return Player.frame; } }
		public static float timeScale { get; set; } = 1f;
	}

	public static partial class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static int sleepTimeout { get; set; }
	}

	public static partial class Application
	{
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static NetworkReachability internetReachability
		{
			get { return Player.Offline || Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string persistentDataPath { get { return Beside("data"); } }
		public static string temporaryCachePath { get { return Beside("cache"); } }
		public static int targetFrameRate { get; set; }

		// A folder next to the prefs file: <prefs name>.<what>.
		static string Beside(string what)
		{
			var p = Path.GetFullPath(PlayerPrefs.FilePath);
			var d = Path.Combine(Path.GetDirectoryName(p), Path.GetFileNameWithoutExtension(p) + "." + what);
			Directory.CreateDirectory(d);
			return d;
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit() { Console.WriteLine("[Quit]"); }
	}

	public static partial class PlayerPrefs
	{
		static string path;
		static Dictionary<string, object> data;

		/// <summary>The prefs file (stand-in only): env UNITY_PREFS, else ./playerprefs.json. Setting it reloads.</summary>
		public static string FilePath
		{
			get { return path ?? (path = Environment.GetEnvironmentVariable("UNITY_PREFS") ?? "playerprefs.json"); }
			set { path = value; data = null; }
		}

		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null)
					return data;
				data = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
						data[kv.Key] = kv.Value.ValueKind == JsonValueKind.String ? kv.Value.GetString()
							: kv.Value.TryGetInt32(out int i) ? i : (object)kv.Value.GetSingle();
				return data;
			}
		}

		static void Put(string key, object value)
		{
			Data[key] = value;
			Save();
		}

		public static void Save()
		{
			var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}

		public static void SetString(string key, string value) { Put(key, value ?? ""); }
		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out var v) && !(v is string) ? Convert.ToInt32(v) : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Data.TryGetValue(key, out var v) && !(v is string) ? Convert.ToSingle(v) : defaultValue; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Data.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			Data.Clear();
			Save();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public partial class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public partial class HideInInspector : Attribute { }

	public partial class PropertyAttribute : Attribute { }

	public partial class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}

	public partial class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public partial class TooltipAttribute : PropertyAttribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public partial class TextAreaAttribute : PropertyAttribute
	{
		public TextAreaAttribute() { }
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	public partial class MultilineAttribute : PropertyAttribute
	{
		public MultilineAttribute() { }
		public MultilineAttribute(int lines) { }
	}

	public partial class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute() { }
		public SpaceAttribute(float height) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public partial class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type type) { m_Type0 = type; }
		public RequireComponent(Type type, Type type2) : this(type) { m_Type1 = type2; }
		public RequireComponent(Type type, Type type2, Type type3) : this(type, type2) { m_Type2 = type3; }
	}

	public partial class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}

	public partial class ExecuteInEditMode : Attribute { }

	public partial class DisallowMultipleComponent : Attribute { }

	public partial class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}
}
