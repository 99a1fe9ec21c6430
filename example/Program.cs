// The text host's player loop (no Unity player here): loads Loading, runs frames of 1/30 s and takes the player's commands from standard input, one a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// All state is static and shared by the commands: the frame clock (clock, ahead), the count of
/// errors already reported and the clickable-type cache.
/// </summary>
public static class Program
{
	/// <summary>
	/// Length of one frame in seconds; wait, hold and Drag count time in these steps, so wait 1
	/// runs 30 frames.
	/// </summary>
	const float Step = 1 / 30f;
	/// <summary>
	/// Public and non-public instance members, so Clickable finds an OnClick of any visibility and
	/// Inspect lists private fields too.
	/// </summary>
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// Index into Host.Errors of the first error not yet printed; Report moves it forward so each
	/// error is printed once.
	/// </summary>
	static int reported;
	public static bool fast;
	static readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
	/// <summary>
	/// Game time run so far, in seconds since clock started; Frame compares it with the stopwatch
	/// to decide how long to sleep.
	/// </summary>
	static double ahead;

	const string Help = @"usage: dotnet run --project example -- [--data <folder>] [--platform <RuntimePlatform>] [--server <url>] [--country <url>] [--fast]
(frames of 1/30 s run in real time, or as fast as they can with --fast)
commands (objects are named by a unique name or the end of their path, name#2 for the second match):
  screen                  scene, open windows, fuel, race, visible labels, sliders, toggles, inputs, buttons
  tree [object]           objects with their components      inspect <object>   one object's fields
  click <object>          NGUI click (OnClick, or the handler the scene wired the button to)
  tap|press|release <object>   FingerGestures tap, finger down, finger up
  type <object> <text>    type into an input (or a label) and submit it
  key|keydown|keyup <KeyCode>  press and release, press, release a key    hold <KeyCode> <seconds>
  wait <seconds>          run the frames      frame [n]   run n frames
  drag <dx> <dy>          drag a finger across the screen        pinch in|out   two-finger pinch
  nearmiss [n]            traffic reports a near miss            crash [damage] traffic hits the player's car
  collide <object> <other> [enter|stay|exit]   the physics reports a collision
  pause|resume            the application goes to or comes back from the background
  set Constants.Default.<member> <value>    set a game setting, e.g. set Constants.Default.controllType KEYS
  quit                    end (as does the end of input)
";

	public static int Main(string[] args)
	{
		// Both the current and the default thread culture are made invariant, so numbers parse and
		// print with '.' whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		HTTPClient.Server = "http://127.0.0.1:3754";
		string country = null;
		// An option with a value takes the next argument, and the i++ below skips past it; --fast
		// has no value and continues before that skip. An unknown option, or a value option given
		// last, prints the usage and exits with 2.
		for (int i = 0; i < args.Length; i++)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i])
			{
				case "--fast": fast = true; continue;
				case "--data" when value != null: Host.DataFolder = value; break;
				case "--platform" when value != null: Host.Platform = Enum.Parse<RuntimePlatform>(value, true); break;
				case "--server" when value != null: HTTPClient.Server = value.TrimEnd('/'); break;
				case "--country" when value != null: country = value; break;
				default: Console.Error.Write(Help); return 2;
			}
			i++;
		}
		// Without --country the country lookup goes to the server's /json path.
		CountryUtils.LookupUrl = country ?? HTTPClient.Server + "/json";
		// Saves two users, Alice and Bob, each with a fullName and an image under the server's
		// /assets/ folder.
		foreach (var name in new[] { "Alice", "Bob" }) new Parse.ParseUser { Username = name, ["fullName"] = name, ["image"] = HTTPClient.Server + "/assets/" + name + ".png" }.SaveAsync();
		GameScenes.Register();
		Application.LoadLevel(Constants.Scenes.LOADING);
		// The stopwatch starts just before the first frame, so ahead and elapsed time both count
		// from zero.
		clock.Start();
		Frame();
		Report();
		// Reads one command a line until the game asks to quit or input ends, reporting after
		// each; an exception from a command prints as a host: line and the loop goes on.
		for (string line; !Host.QuitRequested && (line = Console.ReadLine()) != null; Report())
			try { Run(line.Trim()); }
			catch (Exception e) { Console.WriteLine("host: " + e.Message); }
		Console.WriteLine(Host.QuitRequested ? "the game quit" : "end of input");
		Host.Quit();
		Report();
		return 0;
	}

	// One frame; without --fast the game's clock keeps pace with the wall clock, as in the player.
	static void Frame()
	{
		Host.Step(Step);
		if (fast) return;
		// ahead gains a step per frame, and wait is how many milliseconds the wall clock still
		// lags it. After 3 frames ahead is 0.1 s, so at 0.06 s elapsed the thread sleeps 40 ms.
		ahead += Step;
		int wait = (int)((ahead - clock.Elapsed.TotalSeconds) * 1000);
		// More than a second behind, ahead jumps to now, so the game does not rush through the
		// missed frames.
		if (wait > 0) System.Threading.Thread.Sleep(wait);
		else if (wait < -1000) ahead = clock.Elapsed.TotalSeconds;
	}

	/// <summary>
	/// Runs the number of frames nearest to seconds/Step: the half-step margin keeps float error
	/// from adding one, so wait 1 gives 30 frames, wait 0.02 one and wait 0.01 none.
	/// </summary>
	static void Wait(float seconds) { for (float t = 0; t < seconds - Step / 2; t += Step) Frame(); }

	static void Report()
	{
		// Prints and clears the URL opened since the last report, then each new error with its
		// type, message and the first line of its stack trace.
		if (Host.LastOpenedUrl != null) Console.WriteLine("opened: " + Host.LastOpenedUrl);
		Host.LastOpenedUrl = null;
		for (; reported < Host.Errors.Count; reported++)
		{
			var e = Host.Errors[reported];
			Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}
	}

	public static void Run(string line)
	{
		// Blank lines and lines starting with # are skipped without echo.
		if (line == "" || line.StartsWith("#")) return;
		Console.WriteLine("> " + line);
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// rest is the line after the command word, arg1 the second word or empty; Num(i, d) parses
		// word i as an invariant float, or returns d when there is no such word.
		string rest = line.Substring(a[0].Length).Trim(), arg1 = a.Length > 1 ? a[1] : "";
		float Num(int i, float otherwise) => a.Length > i ? float.Parse(a[i], CultureInfo.InvariantCulture) : otherwise;
		// Commands that feed input end with break and get one frame at the bottom, so the game
		// reacts before the next report; the others return and run only their own frames.
		switch (a[0])
		{
			case "help": Console.Write(Help); return;
			case "screen": Screen(); return;
			// Without an argument this lists all active objects; with one, that object and all its
			// descendants, inactive ones marked (off). Skip(1) drops the Transform, which comes
			// first.
			case "tree": foreach (var g in rest == "" ? Live() : Tree(Find(rest))) Console.WriteLine(Path(g) + (g.activeInHierarchy ? "" : " (off)") + " [" + string.Join(", ", g.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)) + "]"); return;
			case "inspect": Inspect(Find(rest)); return;
			case "wait": Wait(Num(1, 1)); return;
			case "frame": for (int i = (int)Num(1, 1); i > 0; i--) Frame(); return;
			case "click": On(rest, g => g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver)); break;
			case "tap": On(rest, TBComponent.Tap); break;
			case "press": On(rest, TBComponent.Press); break;
			case "release": On(rest, TBComponent.Release); break;
			// The object is the first word and the text is everything after it, spaces included.
			case "type": On(arg1, g => Type(g, rest.Substring(arg1.Length).Trim())); break;
			case "keydown": Host.Press(Key(arg1)); break;
			case "keyup": Host.Release(Key(arg1)); break;
			// The key stays down for one frame: press, a frame, release, then the closing frame
			// below runs with it up.
			case "key": Host.Press(Key(arg1)); Frame(); Host.Release(Key(arg1)); break;
			case "hold": Host.Press(Key(arg1)); Wait(Num(2, 1)); Host.Release(Key(arg1)); break;
			case "drag": Drag(new Vector2(Num(1, 0), Num(2, 0))); break;
			case "pinch": Pinch(arg1 == "out"); break;
			// Each near miss adds to the combo, hands the new count to the effects manager if one
			// exists, and runs a frame.
			case "nearmiss": for (int i = (int)Num(1, 1); i > 0; i--) { int combo = ComboManager.getInstance().AddNearMissCombo(); guiEffectsManager.getInstance()?.NearMiss(combo); Frame(); } return;
			// Without a number the damage equals the current health, so health falls to 0; crash
			// 30 takes off 30.
			case "crash": var race = DataModel.RaceManager.CurrentRace; race.Health -= Num(1, race.Health); break;
			// Needs two objects; the phase defaults to enter.
			case "collide": Collide(Find(arg1), Find(a[2]), a.Length > 3 ? a[3] : "enter"); break;
			case "pause": Host.Pause(true); break;
			case "resume": Host.Pause(false); break;
			case "set": SetStatic(arg1, rest.Substring(arg1.Length).Trim()); return;
			case "quit": Application.Quit(); return;
			default: Console.WriteLine("unknown command (help lists them)"); return;
		}
		Frame();
	}

	static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);
	/// <summary>
	/// The object first, then each descendant depth-first, inactive ones included.
	/// </summary>
	static IEnumerable<GameObject> Tree(GameObject g) => g.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)).Prepend(g);
	static IEnumerable<GameObject> Live() => Host.Roots.SelectMany(Tree).Where(g => g.activeInHierarchy);
	static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
	/// <summary>
	/// Strips the (Clone) suffix so an instance matches its prefab's name: Star(Clone) and Star
	/// compare equal.
	/// </summary>
	static string Bare(string name) => name.EndsWith("(Clone)") ? name[..^7] : name;

	// A unique name, or the end of a path; "#n" picks the n-th match.
	public static GameObject Find(string spec)
	{
		// A '#' after the first character splits off the match number: Close#2 gives n 2 and parts
		// [Close]; without one n is 0.
		int hash = spec.LastIndexOf('#'), n = hash > 0 ? int.Parse(spec[(hash + 1)..]) : 0;
		var parts = (hash > 0 ? spec[..hash] : spec).Split('/');
		bool Match(GameObject g)
		{
			// Compares the parts from the last one upward through the parents; a path deeper than
			// the object's hierarchy fails once the parents run out.
			for (int i = parts.Length - 1; i >= 0; i--, g = g.transform.parent?.gameObject)
				if (g == null || Bare(g.name) != Bare(parts[i])) return false;
			return true;
		}
		var hits = Live().Where(Match).ToList();
		// A single hit is taken when no number or #1 is given; otherwise n must lie between 1 and
		// the hit count. Three hits and no number is ambiguous, and the error lists each path with
		// its #n.
		if (hits.Count == 1 && n <= 1 || n >= 1 && n <= hits.Count) return hits[Math.Max(n, 1) - 1];
		throw new Exception(hits.Count == 0 ? "no active object " + spec : spec + " is ambiguous: " + string.Join(", ", hits.Select((g, i) => Path(g) + " #" + (i + 1))));
	}

	// Input reaches an object only while its window (if any) takes UI events.
	static void On(string spec, Action<GameObject> act)
	{
		var g = Find(spec);
		var w = g.GetComponentInParent<Window>();
		// An object under a Window whose UICamera is disabled gets only a message; objects under
		// no window always get the action.
		if (w != null && w.uiCamera != null && !w.uiCamera.enabled) Console.WriteLine("host: the window under " + w.GetWindowType() + " takes no UI events");
		else act(g);
	}

	static void Type(GameObject g, string text)
	{
		// A label's text and an input's value are both set when present; only an input is
		// submitted.
		var label = g.GetComponent<UILabel>();
		if (label != null) label.text = text;
		var input = g.GetComponent<UIInput>();
		if (input != null) { input.value = text; input.Submit(); }
	}

	static void Drag(Vector2 delta, int frames = 10)
	{
		// The finger starts at the screen centre and moves delta/frames each frame, so drag 100 0
		// moves 10 px a frame and ends 100 px to the right. The first touch is Began, already one
		// step along, and the rest are Moved.
		var at = new Vector2(Host.ScreenWidth / 2f, Host.ScreenHeight / 2f);
		for (int i = 0; i < frames; i++)
		{
			Host.Touches = new[] { new Touch { phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved, position = at += delta / frames, deltaPosition = delta / frames, deltaTime = Step } };
			Frame();
		}
		// The Ended touch stays in Host.Touches; the frame Run adds after the command delivers it.
		Host.Touches = new[] { new Touch { phase = TouchPhase.Ended, position = at } };
	}

	static void Pinch(bool open)
	{
		// The fingers start 280 px apart and each moves 100 px, ending 480 px apart for out or 80
		// px for in. Begin, one frame, end, and Run's frame follows.
		Vector2 a = new Vector2(500, 360), b = new Vector2(780, 360), shift = new Vector2(open ? 100 : -100, 0);
		FingerGestures.RaisePinchBegin(a, b);
		Frame();
		FingerGestures.RaisePinchEnd(a - shift, b + shift);
	}

	static void Collide(GameObject self, GameObject other, string phase)
	{
		Vector3 v(GameObject g) => g.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero;
		// The contact sits midway between the two objects, its normal pointing from other to self;
		// an object without a Rigidbody counts as still.
		var contact = new ContactPoint { point = (self.transform.position + other.transform.position) / 2, normal = (self.transform.position - other.transform.position).normalized,
			thisCollider = self.GetComponent<Collider>(), otherCollider = other.GetComponent<Collider>() };
		// The phase word's first letter is raised to build the message name, so enter gives
		// OnCollisionEnter; only self receives it.
		self.SendMessage("OnCollision" + char.ToUpper(phase[0]) + phase[1..], new Collision { gameObject = other, collider = contact.otherCollider, relativeVelocity = v(self) - v(other), contacts = new[] { contact } },
			SendMessageOptions.DontRequireReceiver);
	}

	static void SetStatic(string member, string value)
	{
		// The part before the last dot must equal the full name of Constants.Default, as in
		// Constants.Default.controllType.
		int dot = member.LastIndexOf('.');
		var type = typeof(Constants.Default);
		if (member[..Math.Max(dot, 0)] != type.FullName) { Console.WriteLine("set reaches only the settings of " + type.FullName); return; }
		// A field is tried first, and a property only when no field has that name; either may be
		// private.
		var f = type.GetField(member[(dot + 1)..], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		var p = f == null ? type.GetProperty(member[(dot + 1)..], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) : null;
		var t = f?.FieldType ?? p.PropertyType;
		// Enums parse case-insensitively, so keys works for KEYS; other types convert with the
		// invariant culture.
		object v = t.IsEnum ? Enum.Parse(t, value, true) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
		if (f != null) f.SetValue(null, v); else p.SetValue(null, v);
		Console.WriteLine(member + " = " + v);
	}

	/// <summary>
	/// Whether each component type has an OnClick method, filled in the first time a type is seen.
	/// </summary>
	static readonly Dictionary<Type, bool> clickable = new Dictionary<Type, bool>();
	static bool Clickable(Component c) => clickable.TryGetValue(c.GetType(), out var yes) ? yes : clickable[c.GetType()] = c is MonoBehaviour && c.GetType().GetMethod("OnClick", Members) != null;

	public static void Screen()
	{
		// Windows in creation slots, with empty slots dropped, named by their type.
		var windows = Enumerable.Range(0, ME.Windows.GetCountCreated()).Select(i => ME.Windows.GetWindow(i)).Where(w => w != null).Select(w => w.GetWindowType().ToString()).ToList();
		Console.WriteLine("scene: " + Application.loadedLevelName + "   windows: " + (windows.Count == 0 ? "none" : string.Join(", ", windows)));
		// Fuel prints only once the data model is initialized and its fuel manager is an
		// F2PTimeManager.
		if (DataModel.IsInitialized && DataModel.FuelManager is F2PTimeManager fuel) Console.WriteLine("fuel: " + fuel.Value + "/" + fuel.Size + ", " + fuel.RemainingTime("FuelFullKey"));
		var race = DataModel.IsInitialized ? DataModel.RaceManager.CurrentRace : null;
		// The race line needs both a current race and a local player; gold shows as - unless
		// Race.pickRaceMode is set.
		if (race != null && LocalPlayer.instance != null)
			Console.WriteLine($"race: {race.Status}, distance {(float)race.Distance:0.000}, points {(float)race.Points:0}, health {race.Health:0}, gold {(Race.pickRaceMode != null ? race.Gold.ToString() : "-")}, speed {LocalPlayer.instance.motor.control.currentSpeed:0.00}");
		List<string> buttons = new List<string>(), touches = new List<string>();
		foreach (var g in Live())
		{
			string path = Path(g);
			foreach (var c in g.GetComponents<Component>())
			{
				// Only enabled, visible labels with text print; newlines are escaped so each stays
				// on one output line.
				if (c is UILabel l && l.enabled && l.alpha > 0 && !string.IsNullOrEmpty(l.text)) Console.WriteLine("  " + path + ": " + l.text.Replace("\n", "\\n"));
				if (c is UIProgressBar b && b.alpha > 0) Console.WriteLine("  " + path + " = " + b.value.ToString("0.00"));
				if (c is UIToggle t) Console.WriteLine("  " + path + (t.value ? " [x]" : " [ ]"));
				if (c is UIInput i) Console.WriteLine("  " + path + " <" + i.value + ">");
			}
			// Objects with an OnClick component are listed under buttons, and those with an
			// enabled TBComponent under touch.
			if (g.GetComponents<Component>().Any(Clickable)) buttons.Add(path);
			if (g.GetComponents<TBComponent>().Any(t => t.enabled)) touches.Add(path);
		}
		Console.WriteLine("buttons: " + string.Join(", ", buttons));
		Console.WriteLine("touch: " + string.Join(", ", touches));
	}

	static void Inspect(GameObject g)
	{
		var t = g.transform;
		Console.WriteLine($"{Path(g)}: active {g.activeSelf}, layer {g.layer}, position {t.position}, rotation {t.eulerAngles}, scale {t.localScale}");
		foreach (var c in g.GetComponents<Component>().Skip(1))
		{
			var values = new List<string>();
			if (c is Behaviour on) values.Add("enabled=" + on.enabled);
			// Walks from the component's type up through its bases and stops at UnityEngine's
			// MonoBehaviour, Behaviour or Component, so the engine's base members are left out.
			for (var type = c.GetType(); type.Namespace != "UnityEngine" || type.Name is not ("MonoBehaviour" or "Behaviour" or "Component"); type = type.BaseType)
			{
				foreach (var f in type.GetFields(Members | BindingFlags.DeclaredOnly).Where(f => !f.Name.Contains('<')))
					values.Add(f.Name + "=" + Show(f.GetValue(c)));
				// For types outside the game's own assembly, readable, non-indexed public
				// properties of value or string type are listed too, unless a field already gave
				// that name.
				if (type.Assembly != typeof(DataModel).Assembly)
					foreach (var p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsValueType || p.PropertyType == typeof(string))))
						if (!values.Any(v => v.StartsWith(p.Name + "="))) values.Add(p.Name + "=" + Show(p.GetValue(c)));
			}
			if (c is Renderer r) values.AddRange(r.sharedMaterials.Select(m => "material=" + Show(m)));
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
		}
	}

	/// <summary>
	/// Case order matters: string comes before IEnumerable so text is not listed by character, and
	/// Material before UnityEngine.Object. A destroyed Unity object shows as null, a list shows at
	/// most 8 items, and floats keep up to 3 decimals.
	/// </summary>
	static string Show(object v) => v switch
	{
		null => "null",
		float f => f.ToString("0.###"),
		string s => "\"" + s + "\"",
		Material m => m.name + "{" + string.Join(", ", m.properties.Select(p => p.Key + "=" + Show(p.Value))) + "} offset " + m.mainTextureOffset + " scale " + m.mainTextureScale,
		UnityEngine.Object o => o ? o.name : "null",
		IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Take(8).Select(Show)) + "]",
		_ => v.ToString(),
	};
}
