using UnityEngine;

namespace RCGame
{
	/// <summary>
	/// The touches of the current frame.
	/// </summary>
	public static class TouchInput
	{
		public static int touchCount
		{
			get { return Input.touchCount; }
		}

		public static Touch[] touches
		{
			get { return Input.touches; }
		}

		/// <summary>
		/// True in the frame a first finger touches the screen.
		/// </summary>
		public static bool isTouchDown()
		{
			return Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began;
		}
	}
}
