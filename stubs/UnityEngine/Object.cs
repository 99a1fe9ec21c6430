// Stand-in for Unity 4's UnityEngine.Object (no engine here): names, ids, Unity's null rules for destroyed objects, Destroy, Instantiate (deep copy of an object tree) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool dead;

		public string name { get => this is Component c && c.go is not null ? c.go.name : objName; set { if (this is Component c && c.go is not null) c.go.name = value; else objName = value; } }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object b ? this == b : o == null && dead;
		public override int GetHashCode() => id;
		static bool Gone(Object o) => o is null || o.dead;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);

		public static void Destroy(Object o) => Destroy(o, 0);
		public static void Destroy(Object o, float t) { if (!Gone(o)) Host.doomed.Add((o, Time.time + t)); }
		/// <summary>
		/// Both DestroyImmediate overloads kill the object at once and ignore allowAssets; Unity
		/// refuses to destroy an asset unless allowAssets is true.
		/// </summary>
		public static void DestroyImmediate(Object o) => Host.Kill(o);
		public static void DestroyImmediate(Object o, bool allowAssets) => Host.Kill(o);
		public static void DontDestroyOnLoad(Object o) { var g = o as GameObject ?? (o as Component)?.gameObject; if (g is not null) g.keep = true; }

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type t) => Host.objects.Where(g => !g.dead && !g.IsAsset && g.activeInHierarchy)
			.SelectMany(g => g.comps.Cast<Object>().Prepend(g)).Where(t.IsInstanceOfType).ToArray();

		public static Object Instantiate(Object original) => Clone(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, true, position, rotation);

		// Copies the whole GameObject tree (or an asset by itself); references to objects inside the tree point at the copies.
		static Object Clone(Object o, bool place, Vector3 pos, Quaternion rot)
		{
			var src = o as GameObject ?? (o as Component)?.go;
			if (src is null) { var c = (Object)o.MemberwiseClone(); c.id = ++nextId; c.dead = false; c.objName = o.objName + "(Clone)"; return c; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var kv in map.ToArray()) if (kv.Key is Component s && s is not Transform) CopyFields(s, kv.Value, map);
			root.transform.position = place ? pos : src.transform.position;
			root.transform.rotation = place ? rot : src.transform.rotation;
			root.SyncTree();
			return (Object)map[o];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name) { active = s.active, layer = s.layer, tag = s.tag, isStatic = s.isStatic };
			Transform a = s.transform, b = g.transform;
			map[s] = g; map[a] = b;
			b.lp = a.lp; b.lr = a.lr; b.ls = a.ls;
			if (parent is not null) { b.p = parent; parent.kids.Add(b); }
			foreach (var c in s.comps.ToArray()) if (c is not Transform) { var d = g.Attach(c.GetType()); map[c] = d; if (c is Behaviour x) ((Behaviour)d).on = x.on; }
			foreach (var k in a.kids.ToArray()) CopyTree(k.go, b, map);
			return g;
		}

		static void CopyFields(object s, object d, Dictionary<object, object> map)
		{
			for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool all = t.Namespace == "UnityEngine";
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : Saved(f)) f.SetValue(d, Copy(f.GetValue(s), map));
			}
		}

		// As Unity's serializer does, a script's serialized lists, arrays and [Serializable] class fields are never null.
		internal static void InitSerialized(object o, int depth)
		{
			for (var t = o.GetType(); depth < 7 && t != null && t.Namespace != "UnityEngine" && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Saved(f) || f.GetValue(o) != null) continue;
					var ft = f.FieldType;
					if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType || (Plain(ft) && ft.GetConstructor(Type.EmptyTypes) != null))
					{
						var v = Activator.CreateInstance(ft);
						if (!ft.IsGenericType) InitSerialized(v, depth + 1);
						f.SetValue(o, v);
					}
				}
		}

		static bool Saved(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Saved(f.FieldType);
		static bool Saved(Type t) => t.IsArray ? Saved(t.GetElementType()) : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Saved(t.GetGenericArguments()[0])
			: t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t);
		static bool Plain(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

		static object Copy(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var r) ? r : o;
				case string or ValueType: return v;
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) nl.Add(Copy(e, map));
					return nl;
			}
			var t = v.GetType();
			if (!Plain(t)) return v;
			// Because of the map, a [Serializable] class instance shared by several fields comes
			// out as one shared copy, and cycles stop here; Unity's serializer stores such
			// instances inline, so each field gets its own copy.
			if (map.TryGetValue(v, out var done)) return done;
			var n = map[v] = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, n, map);
			return n;
		}
	}
}
