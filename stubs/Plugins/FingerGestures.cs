// Stand-in for FingerGestures 2.x and its Toolbox components (no touch input here): the host raises taps, finger down/up and pinches.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TBComponent : MonoBehaviour
{
	public delegate void EventHandler<T>(T sender) where T : TBComponent;
	public virtual bool RaiseTap(int fingerIndex, Vector2 fingerPos) => false;
	public virtual bool RaiseFingerDown(int fingerIndex, Vector2 fingerPos) => false;
	public virtual bool RaiseFingerUp(int fingerIndex, Vector2 fingerPos) => false;
	// Host entry points: every enabled Toolbox component on an active object gets the tap, press or release.
	static IEnumerable<TBComponent> Live(GameObject go) => go.activeInHierarchy ? go.GetComponents<TBComponent>().Where(c => c.enabled) : Enumerable.Empty<TBComponent>();
	/// <summary>
	/// Every tap, press and release from the host reports finger 0 at Vector2.zero. FingerGestures
	/// reports the index and screen position of the finger that touched.
	/// </summary>
	public static void Tap(GameObject go) { foreach (var c in Live(go)) c.RaiseTap(0, Vector2.zero); }
	public static void Press(GameObject go) { foreach (var c in Live(go)) c.RaiseFingerDown(0, Vector2.zero); }
	public static void Release(GameObject go) { foreach (var c in Live(go)) c.RaiseFingerUp(0, Vector2.zero); }
}

public class TBTap : TBComponent
{
	public event EventHandler<TBTap> OnTap;
	public override bool RaiseTap(int fingerIndex, Vector2 fingerPos) { OnTap?.Invoke(this); return true; }
}

public class TBFingerDown : TBComponent
{
	public event EventHandler<TBFingerDown> OnFingerDown;
	public override bool RaiseFingerDown(int fingerIndex, Vector2 fingerPos) { OnFingerDown?.Invoke(this); return true; }
}

public class TBFingerUp : TBComponent
{
	public event EventHandler<TBFingerUp> OnFingerUp;
	public override bool RaiseFingerUp(int fingerIndex, Vector2 fingerPos) { OnFingerUp?.Invoke(this); return true; }
}

public class TBInputManager : MonoBehaviour
{
	public static readonly List<Camera> Cameras = new List<Camera>();
	public static void AddCamera(Camera cam) { if (!Cameras.Contains(cam)) Cameras.Add(cam); }
	public static void RemoveCamera(Camera cam) => Cameras.Remove(cam);
}

public class FingerGestures : MonoBehaviour
{
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public static event PinchEventHandler OnPinchBegin;
	public static event PinchEventHandler OnPinchEnd;
	public static void RaisePinchBegin(Vector2 fingerPos1, Vector2 fingerPos2) => OnPinchBegin?.Invoke(fingerPos1, fingerPos2);
	public static void RaisePinchEnd(Vector2 fingerPos1, Vector2 fingerPos2) => OnPinchEnd?.Invoke(fingerPos1, fingerPos2);
}
