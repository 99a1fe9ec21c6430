using UnityEngine;

namespace RCGame
{
	/// <summary>
	/// Game-wide checks.
	/// </summary>
	public static class GameSingleton
	{
		/// <summary>
		/// True when no NGUI widget is under the finger (NGUI's hovered object), so a touch at position
		/// may move the camera.
		/// </summary>
		public static bool NGUIGlobalFilter(Vector2 position)
		{
			return UICamera.hoveredObject == null;
		}
	}
}
