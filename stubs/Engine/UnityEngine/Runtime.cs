// Stand-in for Unity's runtime services: Application, scenes, Time, Screen, Input, Debug,
// PlayerPrefs (a file), Resources (blank assets), WWW/WWWForm (real HTTP) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, AutoRotation = 5 }

	public static class Application
	{
		public static string dataPath = Directory.GetCurrentDirectory();
		public static string streamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = 30;
		public static bool isPlaying = true;
		public static event Action<string, string, LogType> logMessageReceived;
		/// <summary>The host's answer to Quit (the player ends its loop).</summary>
		public static event Action quitting;
		public static readonly List<string> openedUrls = new List<string>();

		public static int loadedLevel { get { return Engine.LoadedLevel; } }
		public static bool isLoadingLevel { get { return Engine.IsLoading; } }
		public static void LoadLevel(int index) { Engine.LoadScene(index, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadScene(index, true); }
		/// <summary>
		/// Opens nothing, unlike Unity, which hands the URL to the system's browser; here the URL
		/// is only added to openedUrls and logged.
		/// </summary>
		public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("[OpenURL] " + url); }
		public static void Quit()
		{
			if (Engine.Quitting) return;
			Engine.Quitting = true;
			Engine.Broadcast("OnApplicationQuit");
			if (quitting != null) quitting();
		}
		internal static void Log(string s, string trace, LogType t) { var h = logMessageReceived; if (h != null) h(s, trace, t); }
	}

	public static class Time
	{
		public static float time, deltaTime, fixedTime, timeScale = 1f;
		internal static float levelLoadTime;
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		/// <summary>
		/// Counts from when the Time class is initialized and its stopwatch starts, whereas Unity
		/// counts from the start of the application.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		/// <summary>
		/// Returns the scaled delta, so it follows timeScale (timeScale 0 gives 0 here), unlike
		/// Unity, where the unscaled delta ignores timeScale.
		/// </summary>
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static int frameCount { get { return Engine.FrameCount; } }
		/// <summary>
		/// fixedTime just copies time here, whereas Unity advances it in steps of fixedDeltaTime.
		/// </summary>
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; fixedTime = time; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static ScreenOrientation orientation;
		public static int sleepTimeout;
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Debug
	{
		static readonly object gate = new object();
		public static TextWriter Out = Console.Out;
		static void Write(string kind, object m, LogType t)
		{
			string s = m == null ? "Null" : m.ToString();
			lock (gate) Out.WriteLine(kind + s);
			// Listeners of logMessageReceived always get an empty stack trace here, where Unity
			// passes the trace of the logging call.
			Application.Log(s, "", t);
		}
		public static void Log(object m) { Write("", m, LogType.Log); }
		public static void LogWarning(object m) { Write("[warning] ", m, LogType.Warning); }
		public static void LogError(object m) { Write("[error] ", m, LogType.Error); }
		public static void LogException(Exception e)
		{
			// The exception and the frames of the game's own code, on one line.
			string frames = string.Join(" < ", (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("at ") && !l.Contains(" System.") && !l.Contains("UnityEngine.Engine")).Take(4).Select(l => l.Substring(3).Split(" in ")[0]));
			Write("[exception] ", e.GetType().Name + ": " + e.Message + " at " + frames, LogType.Exception);
		}
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	/// <summary>Key/value store kept as a file in persistentDataPath; callable from any thread.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static readonly object gate = new object();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int i = line.IndexOf('=');
					if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
				}
			return values;
		}
		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save or quitting.
		/// </summary>
		static void Set(string k, string v) { lock (gate) { Values()[k] = v; Save(); } }
		static string Get(string k) { lock (gate) { string v; return Values().TryGetValue(k, out v) ? v : null; } }
		public static void Save()
		{
			lock (gate)
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllLines(FilePath, Values().Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
			}
		}
		/// <summary>Forgets what was read, so the next call reads the file again (a new player run).</summary>
		public static void Reload() { lock (gate) values = null; }
		public static bool HasKey(string k) { return Get(k) != null; }
		public static void DeleteKey(string k) { lock (gate) { Values().Remove(k); Save(); } }
		public static void SetString(string k, string v) { Set(k, v ?? ""); }
		public static void SetInt(string k, int v) { Set(k, v.ToString()); }
		public static void SetFloat(string k, float v) { Set(k, v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { return Get(k) ?? d; }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { int v; return int.TryParse(Get(k), out v) ? v : d; }
		public static float GetFloat(string k) { return GetFloat(k, 0f); }
		public static float GetFloat(string k, float d)
		{
			float v;
			return float.TryParse(Get(k), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : d;
		}
	}

	/// <summary>No assets ship here: every load answers a blank asset of the asked type, never null.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		/// <summary>What a prefab holds that the code expects of it, set by the host: by path, or by a prefix ending in '*'.</summary>
		public static readonly Dictionary<string, Action<GameObject>> Contents = new Dictionary<string, Action<GameObject>>();
		/// <summary>Untyped loads take the kind the project's Resources folders hold: Audio/ clips, animator Controllers/, else prefabs.</summary>
		public static Object Load(string path)
		{
			return Load(path, path.StartsWith("Audio/") ? typeof(AudioClip) : path.Contains("Controllers/") ? typeof(RuntimeAnimatorController) : typeof(GameObject));
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type t)
		{
			string key = t.Name + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			string name = path.TrimEnd('/').Split('/').Last();
			if (t == typeof(GameObject) || t == typeof(Object))
			{
				GameObject prefab = new GameObject(name, false);
				foreach (KeyValuePair<string, Action<GameObject>> c in Contents)
					if (c.Key == path || c.Key.EndsWith("*") && path.StartsWith(c.Key.TrimEnd('*'))) c.Value(prefab);
				o = prefab;
			}
			else if (typeof(Component).IsAssignableFrom(t)) o = new GameObject(name, false).AddComponent(t);
			else o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			cache[key] = o;
			return o;
		}
		/// <summary>A blank sheet of sixteen assets (number sprite sheets are indexed up to 12).</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Enumerable.Range(0, 16).Select(i => Load<T>(path.TrimEnd('/') + "/" + i)).ToArray();
		}
		/// <summary>
		/// Unloads nothing and returns an operation that is already done, where Unity frees
		/// unreferenced assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { public readonly float seconds; public WaitForSeconds(float s) { seconds = s; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		internal bool async;
		public bool isDone;
		public float progress;
		public bool allowSceneActivation = true;
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string key, string value) { fields.Add(new KeyValuePair<string, string>(key, value)); }
		public void AddField(string key, int value) { AddField(key, value.ToString()); }
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))); }
		}
		internal IEnumerable<KeyValuePair<string, string>> Fields { get { return fields; } }
	}

	/// <summary>Real HTTP through HttpClient: GET, or POST with a form.</summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		volatile bool _done;
		public string error, text = "", url;
		public byte[] bytes = new byte[0];

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					Uri u;
					if (Uri.TryCreate(url, UriKind.Absolute, out u) && u.IsFile) bytes = File.ReadAllBytes(u.LocalPath);
					else
					{
						HttpResponseMessage r = form == null ? await client.GetAsync(url)
							: await client.PostAsync(url, new FormUrlEncodedContent(form.Fields));
						bytes = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
					text = Encoding.UTF8.GetString(bytes);
				}
				catch (Exception e) { error = e.GetBaseException().Message; }
				_done = true;
			});
		}
		public bool isDone { get { return _done; } }
		/// <summary>The picture the bytes hold; blank, since nothing decodes images here.</summary>
		public Texture2D texture { get { return new Texture2D(4, 4) { name = url }; } }
		/// <summary>
		/// Does nothing, so a running request carries on to its end, unlike Unity, which aborts the
		/// download.
		/// </summary>
		public void Dispose() { }
	}

	/// <summary>
	/// Leaves the cursor as it is, unlike Unity, which sets it to the given texture.
	/// </summary>
	public static class Cursor { public static void SetCursor(Texture2D t, Vector2 hot, CursorMode m) { } }
	public enum CursorMode { Auto, ForceSoftware }
	/// <summary>
	/// Does nothing, where Unity vibrates a handheld device.
	/// </summary>
	public static class Handheld { public static void Vibrate() { } }
	public static class SystemInfo { public static bool supportsImageEffects = false; }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene { public int buildIndex; }
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.LoadedLevel }; }
		public static void LoadScene(int index) { Engine.LoadScene(index, false); }
		public static AsyncOperation LoadSceneAsync(int index) { return Engine.LoadScene(index, true); }
	}
}
