using System.Collections;
using UnityEngine;

/// <summary>
/// Small helpers used across the game.
/// </summary>
public static class GameSystem
{
	/// <summary>
	/// Maps value linearly from [fromMin, fromMax] to [toMin, toMax], without clamping: 15 in 0..30
	/// onto 0..1 gives 0.5.
	/// </summary>
	public static float mapRange(float fromMin, float fromMax, float toMin, float toMax, float value)
	{
		return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
	}

	/// <summary>
	/// Waits in real time, whatever Time.timeScale is.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}
}
