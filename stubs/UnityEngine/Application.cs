// Stand-in for Unity 4's Application, AsyncOperation, Resources, PlayerPrefs, Screen, SystemInfo and Debug (no engine here): scenes and assets come from what the host registered.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform => Host.Platform;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isMobilePlatform => platform is RuntimePlatform.Android or RuntimePlatform.IPhonePlayer or RuntimePlatform.WP8Player or RuntimePlatform.BlackBerryPlayer;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static string persistentDataPath => Host.DataFolder;
		public static string dataPath => Host.DataFolder;

		// The scene is loaded at the start of the next frame.
		public static void LoadLevel(string name) => Host.loading = (name, null);
		public static void LoadLevel(int index) => LoadLevel(Host.scenes.Keys.ElementAt(index));
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Host.loading = (name, op); return op; }
		public static void OpenURL(string url) => Host.LastOpenedUrl = url;
		public static void Quit() => Host.QuitRequested = true;
		public static void CaptureScreenshot(string file)
		{
			Directory.CreateDirectory(Host.DataFolder);
			// This writes an encoded 1x1 texture at once. Unity captures the rendered screen at
			// the end of the frame.
			File.WriteAllBytes(Path.Combine(Host.DataFolder, file), new Texture2D(1, 1).EncodeToPNG());
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps from 0 to 1 here. Unity reports fractions while a scene loads.
		/// </summary>
		public float progress => isDone ? 1 : 0;
	}

	public static class Resources
	{
		public static Object Load(string path) => Host.resources.TryGetValue(path, out var o) && o ? o : null;
		public static T Load<T>(string path) where T : Object
		{
			var o = Load(path);
			return o as T ?? (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)) ? (T)(Object)g.GetComponent(typeof(T)) : null);
		}
		/// <summary>
		/// This is done at once and frees nothing. Unity unloads the unused assets over the
		/// following frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	// Kept in PlayerPrefs.txt under persistentDataPath, one "type key value" line per key; every change is written at once.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> cache;
		static string FilePath => Path.Combine(Host.DataFolder, "PlayerPrefs.txt");
		static Dictionary<string, object> D
		{
			get
			{
				if (cache != null) return cache;
				cache = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
					{
						string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						cache[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return cache;
			}
		}
		static void Set(string k, object v) { D[k] = v; Save(); }
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteKey(string key) { D.Remove(key); Save(); }
		public static void DeleteAll() { D.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Host.DataFolder);
			File.WriteAllLines(FilePath, D.Select(p => (p.Value is int ? "i\t" : p.Value is float ? "f\t" : "s\t") + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}
	}

	public static class Screen
	{
		public static int width => Host.ScreenWidth;
		public static int height => Host.ScreenHeight;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Stand-in Phone";
		public static string deviceName { get; set; } = "Stand-in";
		public static string operatingSystem { get; set; } = "Android OS 4.4.2 / API-19";
		public static string deviceUniqueIdentifier { get; set; } = "0123456789abcdef";
	}

	// Logs go to System.Diagnostics.Trace (quiet unless the host adds a listener); exceptions are also kept in Host.Errors.
	public static class Debug
	{
		public static void Log(object message) => Trace.WriteLine(message);
		public static void LogWarning(object message) => Trace.WriteLine(message, "Warning");
		public static void LogError(object message) => Trace.WriteLine(message, "Error");
		public static void LogException(Exception e) { Host.Errors.Add(e); Trace.WriteLine(e, "Exception"); }
		/// <summary>
		/// The context object is ignored here. Unity uses it to point at that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message, Object context) => LogError(message);
	}
}
