// Stand-in for Unity 4's UnityEngine.Camera (no renderer here): keeps its settings and maps points with a plain perspective or orthographic projection over Screen.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth, orthographicSize = 5;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		float? aspectSet;

		// The first enabled camera tagged "MainCamera" among the active objects, else the first enabled one.
		public static Camera main { get { var c = Array.FindAll(FindObjectsOfType<Camera>(), x => x.enabled); return Array.Find(c, x => x.CompareTag("MainCamera")) ?? (c.Length > 0 ? c[0] : null); } }

		public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		public float pixelWidth => pixelRect.width;
		public float pixelHeight => pixelRect.height;
		public float aspect { get => aspectSet ?? (pixelHeight > 0 ? pixelWidth / pixelHeight : 1); set => aspectSet = value; }

		// Half extents of the view at distance 1 (perspective) or of the whole view (orthographic).
		Vector2 Half() { float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); return new Vector2(h * aspect, h); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half(); float d = orthographic ? 1 : l.z;
			return new Vector3((l.x / (d * h.x) + 1) / 2, (l.y / (d * h.y) + 1) / 2, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = Half(); float d = orthographic ? 1 : v.z;
			Vector3 l = new Vector3((v.x * 2 - 1) * h.x * d, (v.y * 2 - 1) * h.y * d, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
	}
}
