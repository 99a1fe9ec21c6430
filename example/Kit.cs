// Host side of the Unity editor (no editor here): makes a scene's or prefab's objects and wires their fields as a scene file would.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// A button's wiring (NGUI's button message): a click sends the method to the target, or runs the scene's call.
public class Wire : MonoBehaviour
{
	public GameObject target;
	public string method;
	public Action call;
	void OnClick() { call?.Invoke(); if (target != null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver); }
}

// What a pick's "pickDown" clip does at its end besides freeing the point: the pick goes back to its pool.
public class PickClip : MonoBehaviour
{
	void Despawn() => PoolManager.Pools["PicksPool"].Despawn(transform);
}

public static class Kit
{
	static readonly Type[] leaves = { typeof(UIWidget), typeof(UIProgressBar), typeof(UIToggle), typeof(UIInput), typeof(UIPanel), typeof(UIGrid), typeof(UIScrollView),
		typeof(Camera), typeof(AudioSource), typeof(ParticleSystem), typeof(Transform), typeof(GameObject), typeof(TBComponent) };

	public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		if (!active) g.SetActive(false);
		return g;
	}

	// Adds the component, runs set, then gives every empty widget, object or transform field a child named after it (Toolbox events go on the object itself).
	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		var c = go.GetComponent<T>() ?? go.AddComponent<T>();
		set?.Invoke(c);
		for (var t = c.GetType(); t.Assembly == typeof(DataModel).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsDefined(typeof(HideInInspector)) && !f.FieldType.IsAbstract
					&& leaves.Any(l => l.IsAssignableFrom(f.FieldType)) && f.GetValue(c) as UnityEngine.Object == null)
					f.SetValue(c, typeof(TBComponent).IsAssignableFrom(f.FieldType) ? go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType)
						: f.FieldType == typeof(GameObject) ? Go(f.Name, go) : f.FieldType == typeof(Transform) ? Go(f.Name, go).transform : Go(f.Name, go).AddComponent(f.FieldType));
		return c;
	}

	public static T Add<T>(GameObject parent, string name, Action<T> set = null) where T : Component => Add(Go(name, parent), set);
	public static UILabel Label(GameObject parent, string name, string text = "") => Add<UILabel>(parent, name, l => l.text = text);
	public static GameObject Button(GameObject parent, string name, Action call) { var g = Go(name, parent); Add<Wire>(g, w => w.call = call); return g; }
	public static GameObject Button(GameObject parent, string name, GameObject target, string method) { var g = Go(name, parent); Add<Wire>(g, w => { w.target = target; w.method = method; }); return g; }
	public static GameObject Prefab(string name, Action<GameObject> build) { var g = Host.NewPrefab(name); build(g); return g; }
	public static void Set(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
	public static Texture2D Art(string name) => new Texture2D(1, 1) { name = name };
	public static Material Mat(string name, params (string key, object value)[] props) { var m = new Material(Shader.Find(name)); foreach (var p in props) m.properties[p.key] = p.value; return m; }
	public static ParticleSystem Fx(GameObject parent, string name) => Go(name, parent).AddComponent<ParticleSystem>();
	public static Showable Show(GameObject parent, string name, float hideY = -400) => Add<Showable>(parent, name, s => { s.showGO = Go(name + "Shown", parent); s.hideGO = Go(name + "Hidden", parent, 0, hideY); });
}
