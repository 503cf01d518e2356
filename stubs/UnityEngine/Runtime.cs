// Stands in for the Unity engine: Debug, Time, PlayerPrefs (in a file of the storage folder),
// Application, Screen, Input and Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Where the log goes: standard error when UNITY_LOG is set, errors always.</summary>
		public static readonly List<string> errors = new List<string>();
		static readonly bool verbose = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_LOG"));

		/// <summary>
		/// Log and LogWarning print nothing unless UNITY_LOG is set, unlike Unity, which always
		/// logs them; errors and exceptions are always printed and kept in errors.
		/// </summary>
		public static void Log(object message) { if (verbose) Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { if (verbose) Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { errors.Add(message + ""); Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { errors.Add(exception.ToString()); Console.Error.WriteLine("Exception: " + exception); }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// This is the game clock advanced by each frame's step, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step;
			time += step;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.DeviceFolder, "prefs"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}

		/// <summary>
		/// Every SetInt or SetString writes the whole file at once, unlike Unity, which writes on
		/// Save or on quitting.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.DeviceFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		/// <summary>The device's folder on this machine: UNITY_DATA_PATH, or a folder in the temp folder.</summary>
		public static string DeviceFolder
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "unity-data") : p;
			}
		}

		/// <summary>The app's storage folder, the same as the device's getFilesDir: DeviceFolder/files.</summary>
		public static string persistentDataPath { get { return Path.Combine(DeviceFolder, "files"); } }

		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// <summary>
		/// The version, platform and language are fixed here, so the code always runs as an
		/// English-language Android device on version 1.0.
		/// </summary>
		public static string version { get { return "1.0"; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>The device's connection: none when UNITY_OFFLINE=1 (the device is offline).</summary>
		public static NetworkReachability internetReachability { get { return Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; }

		/// <summary>The links that were opened; the player prints each.</summary>
		public static readonly List<string> openedUrls = new List<string>();

		public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("OpenURL: " + url); }
	}

	public static class SleepTimeout { public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1920 by 1080 here.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static int sleepTimeout { get; set; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		/// <summary>
		/// No pointer or key input exists here: the position is always zero and every press check
		/// is false.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run gives the same sequence until seed is set, unlike Unity,
		/// which seeds differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(0);

		static int seedValue;
		public static int seed { get { return seedValue; } set { seedValue = value; rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
