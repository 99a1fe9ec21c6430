// Stand-in for Unity 4's UnityEngine.Component, Behaviour, MonoBehaviour and coroutines (no engine here): lifecycle messages found by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		internal virtual void Sync() { }

		public Component GetComponent(Type t) => go.GetComponent(t);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(string type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component[] GetComponents(Type t) => go.GetComponents(t);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public bool CompareTag(string t) => go.tag == t;

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public GUIText guiText => GetComponent<GUIText>();

		public void SendMessage(string method) => go.SendMessage(method);
		public void SendMessage(string method, object value) => go.SendMessage(method, value);
		public void SendMessage(string method, SendMessageOptions options) => go.SendMessage(method, options);
		public void SendMessage(string method, object value, SendMessageOptions options) => go.SendMessage(method, value, options);
		public void BroadcastMessage(string method) => go.BroadcastMessage(method);
		public void BroadcastMessage(string method, object value) => go.BroadcastMessage(method, value);
		public void BroadcastMessage(string method, object value, SendMessageOptions options) => go.BroadcastMessage(method, value, options);
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled { get => on; set { if (on != value) { on = value; Sync(); } } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started, dying;
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// Runs Awake once the object is first active in a scene, then OnEnable/OnDisable whenever "enabled and active" changes.
		internal override void Sync()
		{
			if (go is null) return;
			bool Active() => !dying && !dead && go.activeInHierarchy && !go.IsAsset;
			if (!Active()) StopAllCoroutines();
			if (Host.deferred > 0) return;
			if (Active() && !awoken) { awoken = true; Call("Awake"); }
			bool want = Active() && on;
			if (want != live) { live = want; Call(want ? "OnEnable" : "OnDisable"); }
		}

		internal static MethodInfo Find(Type type, string name, int args)
		{
			lock (methods)
			{
				if (methods.TryGetValue((type, name, args), out var m)) return m;
				for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				return methods[(type, name, args)] = m;
			}
		}

		// Calls a method by name (private ones too), with the value when it takes one; an exception is logged, as Unity does.
		internal bool Call(string name, object value = null)
		{
			var m = value != null ? Find(GetType(), name, 1) ?? Find(GetType(), name, 0) : Find(GetType(), name, 0) ?? Find(GetType(), name, 1);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
				if (r is IEnumerator e) StartCoroutine(e);
			}
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, it = routine };
			// An inactive or missing object gets an already finished coroutine here with nothing
			// logged, whereas Unity logs an error that the coroutine could not be started because
			// the game object is inactive.
			if (go is null || dead || dying || !go.activeInHierarchy) { c.done = true; return c; }
			routines.Add(c); Host.routines.Add(c);
			c.Next();
			return c;
		}
		public Coroutine StartCoroutine(string method) => StartCoroutine(method, null);
		public Coroutine StartCoroutine(string method, object value)
		{
			// A name with no matching method ends in a NullReferenceException in this stub, where
			// Unity logs an error that the coroutine couldn't be started and carries on.
			var m = Find(GetType(), method, value == null ? 0 : 1);
			var c = StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
			c.method = method;
			return c;
		}
		public void StopCoroutine(string method) { foreach (var c in routines.Where(c => c.method == method).ToArray()) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in routines.Where(c => c.it == routine).ToArray()) c.Stop(); }
		public void StopCoroutine(Coroutine routine) => routine?.Stop();
		public void StopAllCoroutines() { foreach (var c in routines.ToArray()) c.Stop(); }
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator it;
		internal string method;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal void Stop() { done = true; owner.routines.Remove(this); }

		// Runs the routine up to its next yield and records what it waits for.
		internal void Next()
		{
			while (!done)
			{
				bool more;
				try { more = it.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (done) return;
				if (!more)
				{
					Stop();
					foreach (var w in waiters.ToArray()) if (!w.done && w.wait == this) { w.wait = null; w.Next(); }
					return;
				}
				wait = it.Current is IEnumerator e2 ? owner.StartCoroutine(e2) : it.Current;
				if (wait is Coroutine c) { if (c.done) continue; c.waiters.Add(this); return; }
				frame = Time.frameCount;
				if (wait is WaitForSeconds s) until = Time.time + s.seconds;
				return;
			}
		}

		internal bool Ready(int phase) => !done && wait switch
		{
			Coroutine => false,
			WaitForEndOfFrame => phase == 2,
			WaitForFixedUpdate => phase == 0,
			WaitForSeconds => phase == 1 && frame < Time.frameCount && Time.time >= until,
			WWW w => phase == 1 && w.isDone,
			AsyncOperation a => phase == 1 && a.isDone,
			_ => phase == 1 && frame < Time.frameCount,
		};
	}
}
