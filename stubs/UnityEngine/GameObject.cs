// Stand-in for Unity 4's UnityEngine.GameObject (no engine here): components, active state with OnEnable/OnDisable, prefabs as assets, SendMessage by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, keep, prefab;
		public int layer;
		public string tag = "Untagged";
		public bool isStatic;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { this.name = name; Host.objects.Add(this); transform = (Transform)Attach(typeof(Transform)); }
		public GameObject(string name, params Type[] types) : this(name) { foreach (var t in types) AddComponent(t); }

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.p is null || transform.p.go.activeInHierarchy);
		internal bool IsAsset => transform.root.go.prefab;
		public void SetActive(bool value) { if (active != value) { active = value; SyncTree(); } }
		public bool CompareTag(string t) => tag == t;

		internal IEnumerable<GameObject> Tree(bool inactive = true) => !inactive && !active ? Enumerable.Empty<GameObject>() : transform.kids.ToArray().SelectMany(k => k.go.Tree(inactive)).Prepend(this);
		internal void SyncTree() { foreach (var g in Tree().ToArray()) foreach (var c in g.comps.ToArray()) c.Sync(); }

		internal Component Attach(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this; comps.Add(c);
			if (c is MonoBehaviour m) { Host.behaviours.Add(m); Object.InitSerialized(m, 0); }
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string type) => AddComponent(Host.FindType(type));
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var need in new[] { r.m_Type0, r.m_Type1 }) if (need != null && GetComponent(need) is null) AddComponent(need);
			var c = Attach(t);
			c.Sync();
			return c;
		}

		public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public Component[] GetComponents(Type t) => comps.Where(t.IsInstanceOfType).ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public Component GetComponentInChildren(Type t) => Tree(false).SelectMany(g => g.comps).FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().ToArray();
		public T GetComponentInParent<T>() { for (var t = transform; t is not null; t = t.p) if (t.go.activeInHierarchy && t.go.GetComponent<T>() is T c && c != null) return c; return default; }

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public GUIText guiText => GetComponent<GUIText>();

		public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool got = false;
			if (activeInHierarchy) foreach (var c in comps.OfType<MonoBehaviour>().ToArray()) got |= c.Call(method, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void BroadcastMessage(string method) => BroadcastMessage(method, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string method, object value) => BroadcastMessage(method, value, SendMessageOptions.RequireReceiver);
		/// <summary>
		/// The options argument is ignored and no error is ever logged, whereas Unity with
		/// RequireReceiver reports when nothing in the hierarchy received the message.
		/// </summary>
		public void BroadcastMessage(string method, object value, SendMessageOptions options) { foreach (var g in Tree(false).ToArray()) g.SendMessage(method, value, SendMessageOptions.DontRequireReceiver); }

		/// <summary>
		/// Matches the whole name only, so a path such as "Parent/Child" finds nothing here,
		/// whereas Unity's GameObject.Find also accepts a slash-separated hierarchy path.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => !g.dead && !g.IsAsset && g.activeInHierarchy && g.name == name);
	}
}
