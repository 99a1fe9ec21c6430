// Stand-in for the Unity 4 player loop (no engine here): the host's side — scenes, prefabs, frames, keys, pause and quit — plus Time and Input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(Object, float)> doomed = new List<(Object, float)>();
		internal static readonly List<WWW> downloads = new List<WWW>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static int deferred;
		internal static (string name, AsyncOperation op)? loading;
		internal static float delta, unscaled, time, realtime, fixedTime, timeScale = 1, fixedDelta = 0.02f;
		internal static int frame;
		internal static bool inFixed;
		static string dataFolder = System.IO.Path.GetTempPath();

		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static string LastOpenedUrl, AndroidPackage = "com.example.racer", AndroidVersionName = "1.0";
		public static int AndroidVersionCode = 1, ScreenWidth = 1280, ScreenHeight = 720;
		public static bool QuitRequested;
		public static Touch[] Touches = new Touch[0]; // seen by Input.touches during the next frame only
		public static readonly List<Exception> Errors = new List<Exception>();
		public static string DataFolder { get => dataFolder; set { dataFolder = value; PlayerPrefs.cache = null; } }
		public static IEnumerable<GameObject> Roots => objects.Where(g => !g.dead && !g.IsAsset && g.transform.p is null).ToArray();

		// Destroys every object (OnDisable/OnDestroy as when the player stops) and clears scenes, prefabs, time, keys, preferences and flags.
		public static void Reset(string dataFolder)
		{
			foreach (var g in Roots) Kill(g);
			foreach (var g in objects.ToArray()) { foreach (var c in g.comps) c.dead = true; g.dead = true; }
			objects.Clear(); behaviours.Clear(); routines.Clear(); doomed.Clear(); downloads.Clear(); scenes.Clear(); resources.Clear();
			held.Clear(); down.Clear(); up.Clear(); Errors.Clear(); Touches = new Touch[0]; Social.Achievements.Clear(); Social.Scores.Clear(); Social.AchievementsShown = false;
			deferred = 0; loading = null; delta = unscaled = time = realtime = fixedTime = 0; timeScale = 1; fixedDelta = 0.02f; frame = 0;
			Platform = RuntimePlatform.Android; LastOpenedUrl = null; AndroidPackage = "com.example.racer"; AndroidVersionName = "1.0"; AndroidVersionCode = 1; Shader.globalMaximumLOD = int.MaxValue; QuitRequested = false; ScreenWidth = 1280; ScreenHeight = 720;
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
			DataFolder = dataFolder;
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string path, Object asset) => resources[path] = asset;
		public static GameObject NewPrefab(string name) => new GameObject(name) { prefab = true };
		public static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
		public static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		public static void Pause(bool paused) { Tell("OnApplicationPause", paused); Tell("OnApplicationFocus", !paused); }
		public static void Quit() { QuitRequested = true; Tell("OnApplicationQuit", null); }
		public static void Run(float seconds, float step = 1 / 30f) { for (float t = 0; t < seconds - step / 2; t += step) Step(step); }

		// Builds the objects of a scene; their Awake and OnEnable run once the builder is done, as when Unity loads a scene.
		public static void Build(Action build)
		{
			deferred++;
			try { build(); } finally { deferred--; }
			foreach (var g in objects.ToArray()) if (!g.dead) foreach (var c in g.comps.ToArray()) c.Sync();
		}

		// One frame: pending scene load, Start, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys.
		public static void Step(float dt)
		{
			frame++; unscaled = dt; delta = dt * timeScale; time += delta; realtime += dt;
			if (downloads.Count > 0) Task.WaitAll(downloads.Select(w => w.task).ToArray(), TimeSpan.FromSeconds(30));
			foreach (var w in downloads.ToArray()) if (w.Poll()) downloads.Remove(w);
			if (loading is { } l) { loading = null; if (Load(l.name) && l.op != null) l.op.isDone = true; }
			Starts();
			inFixed = true;
			while (fixedTime + fixedDelta <= time) { fixedTime += fixedDelta; Each("FixedUpdate"); Resume(0); }
			inFixed = false;
			Starts(); Each("Update"); Resume(1);
			foreach (var g in objects.ToArray()) if (!g.dead && !g.IsAsset && g.activeInHierarchy) foreach (var a in g.comps.OfType<Animation>().ToArray()) if (a.enabled) a.Advance(delta);
			Starts(); Each("LateUpdate"); Resume(2);
			foreach (var d in doomed.ToArray()) if (d.Item2 <= time) { doomed.Remove(d); Kill(d.Item1); }
			down.Clear(); up.Clear(); Touches = new Touch[0];
		}

		static void Starts() { foreach (var b in behaviours.ToArray()) if (b.live && !b.started && !b.dead) { b.started = true; b.Call("Start"); } }
		static void Each(string m) { foreach (var b in behaviours.ToArray()) if (b.live && b.started && !b.dead) b.Call(m); }
		static void Resume(int phase) { routines.RemoveAll(c => c.done); foreach (var c in routines.ToArray()) if (c.Ready(phase)) c.Next(); }
		static void Tell(string m, object v) { foreach (var b in behaviours.ToArray()) if (b.awoken && !b.dead && b.go.activeInHierarchy) b.Call(m, v); }

		static bool Load(string name)
		{
			if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Level '" + name + "' couldn't be loaded: not registered"); return false; }
			foreach (var g in Roots) if (!g.keep) Kill(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = scenes.Keys.ToList().IndexOf(name);
			Build(build);
			return true;
		}

		// Destroys at once: OnDisable and OnDestroy for scripts that woke, children first.
		internal static void Kill(Object o)
		{
			if (o is null || o.dead || o is Transform) return;
			if (o is GameObject g)
			{
				foreach (var k in g.transform.kids.ToArray()) Kill(k.go);
				foreach (var c in g.comps.ToArray()) if (c is not Transform) Kill(c);
				g.transform.p?.kids.Remove(g.transform);
				g.transform.dead = g.dead = true;
				objects.Remove(g);
			}
			else if (o is MonoBehaviour m)
			{
				m.dying = true; m.Sync();
				if (m.awoken) m.Call("OnDestroy");
				m.dead = true; m.go.comps.Remove(m); behaviours.Remove(m);
			}
			else { o.dead = true; (o as Component)?.go.comps.Remove((Component)o); }
		}

		internal static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
			.Where(t => t.Name == name && typeof(Component).IsAssignableFrom(t)).OrderBy(t => t.Namespace == "UnityEngine" ? 0 : 1).FirstOrDefault();
	}

	public static class Time
	{
		public static float deltaTime => Host.inFixed ? Host.fixedDelta : Host.delta;
		public static float unscaledDeltaTime => Host.unscaled;
		public static float time => Host.inFixed ? Host.fixedTime : Host.time;
		/// <summary>
		/// Advances only by the step lengths passed to Host.Step, not by the wall clock as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup => Host.realtime;
		public static float timeScale { get => Host.timeScale; set => Host.timeScale = value; }
		public static float fixedDeltaTime { get => Host.fixedDelta; set => Host.fixedDelta = value; }
		public static int frameCount => Host.frame;
	}

	public static class Input
	{
		public static bool GetKey(KeyCode k) => Host.held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => Host.down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => Host.up.Contains(k);
		/// <summary>
		/// Always returns 0 in this stub, unlike Unity, which reads the axes set up in the
		/// project's input settings.
		/// </summary>
		public static float GetAxis(string axis) => 0;
		public static Touch[] touches => Host.Touches;
		public static int touchCount => Host.Touches.Length;
	}
}
