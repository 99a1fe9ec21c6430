// Stand-in for Unity 4's immediate-mode GUI bits, GUIText, Gizmos and Touch (nothing is drawn here): buttons are never pressed, drawing calls do nothing.
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect area) { }
		public static void EndArea() { }
		public static bool Button(string text) => false;
		public static void Label(string text) { }
	}

	public static class Gizmos
	{
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	// Filled by whoever reports touches (the host's input).
	public struct Touch
	{
		public int fingerId, tapCount;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}
}
