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
		Chinese, English, Japanese, ChineseSimplified, ChineseTraditional
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static partial class Debug
	{
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }

		public static void Log(object message) { Console.WriteLine("[Log] " + Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + Text(message)); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + Text(message)); }
	}

	public static partial class Time
	{
		public static float time { get { return (float)Player.now; } }
		public static float deltaTime { get { return Player.frameTime; } }
	}

	public static partial class Screen
	{
		/// <summary>
		/// Settable here, with a fixed 720 by 1280 default, unlike Unity, where Screen.width and
		/// Screen.height are read-only and report the real display.
		/// </summary>
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public static partial class Application
	{
		/// <summary>
		/// Always English in this stub, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static NetworkReachability internetReachability
		{
			get { return Player.Offline || Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static bool isPlaying { get { return true; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Beside("cache"); } }

		// A folder next to the prefs file: <prefs name>.<what>.
		static string Beside(string what)
		{
			var p = Path.GetFullPath(PlayerPrefs.FilePath);
			var d = Path.Combine(Path.GetDirectoryName(p), Path.GetFileNameWithoutExtension(p) + "." + what);
			Directory.CreateDirectory(d);
			return d;
		}

		/// <summary>The app leaves for the link (OnApplicationPause(true)) and the player comes back on the next frame.</summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			Player.Pause(true);
		}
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
			// Every change is written to the file at once, unlike Unity, which writes prefs to
			// disk only on Save or when the application quits.
			Save();
		}

		public static void Save()
		{
			var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}

		public static void SetString(string key, string value) { Put(key, value ?? ""); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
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
}
