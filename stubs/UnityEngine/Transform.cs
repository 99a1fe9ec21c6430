// Stand-in for Unity 4's UnityEngine.Transform (no engine here): a real parent/child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position { get => p is null ? lp : p.TransformPoint(lp); set => lp = p is null ? value : p.InverseTransformPoint(value); }
		public Quaternion rotation { get => p is null ? lr : p.rotation * lr; set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Matrix4x4 localToWorldMatrix => p is null ? Matrix4x4.TRS(lp, lr, ls) : p.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Vector3 TransformPoint(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return p is null ? v : p.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 v) { if (p is not null) v = p.InverseTransformPoint(v); v = Quaternion.Inverse(lr) * (v - lp); return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z); }
		public Vector3 TransformDirection(Vector3 v) => rotation * v;
		public Vector3 InverseTransformDirection(Vector3 v) => Quaternion.Inverse(rotation) * v;

		public void Translate(Vector3 v) => Translate(v, Space.Self);
		public void Translate(Vector3 v, Space to) => position += to == Space.Self ? TransformDirection(v) : v;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space to) { if (to == Space.Self) lr = lr * Quaternion.Euler(euler); else rotation = Quaternion.Euler(euler) * rotation; }
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 target) => LookAt(target, Vector3.up);
		public void LookAt(Vector3 target, Vector3 up) { if (target != position) rotation = Quaternion.LookRotation(target - position, up); }

		// Setting the parent keeps the world position, rotation and scale, as Unity does.
		public Transform parent { get => p; set => SetParent(value, true); }
		public void SetParent(Transform to, bool worldPositionStays = true)
		{
			if (to == p) return;
			for (var t = to; t is not null; t = t.p) if (t == this) return;
			Vector3 wp = position, s = lossyScale; Quaternion wr = rotation;
			p?.kids.Remove(this);
			p = to;
			p?.kids.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; ls = p is null ? s : new Vector3(s.x / p.lossyScale.x, s.y / p.lossyScale.y, s.z / p.lossyScale.z); }
			go.SyncTree();
		}
		public Transform root => p is null ? this : p.root;
		public int childCount => kids.Count;
		public Transform GetChild(int i) => kids[i];
		public bool IsChildOf(Transform t) => this == t || p is not null && p.IsChildOf(t);
		public void DetachChildren() { foreach (var k in kids.ToArray()) k.parent = null; }
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/')) if ((t = t.kids.Find(k => k.name == part)) is null) return null;
			return t;
		}
		public Transform FindChild(string path) => Find(path);
		/// <summary>
		/// Iterates over a copy of the children list, so reparenting or detaching children inside a
		/// foreach still visits every one; Unity's enumerator walks the live children by index, so
		/// the same loop skips some.
		/// </summary>
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
	}
}
