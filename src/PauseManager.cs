using UnityEngine;

/// <summary>
/// Game pause: a paused game runs at time scale 0.
/// </summary>
public static class PauseManager
{
	static bool isPaused;

	/// <summary>
	/// setTimeScale false only records the state and leaves Time.timeScale alone.
	/// </summary>
	public static void setPause(bool pause, bool setTimeScale)
	{
		isPaused = pause;
		if (setTimeScale)
		{
			Time.timeScale = pause ? 0f : 1f;
		}
	}

	/// <summary>
	/// Pauses a running game or resumes a paused one and returns the new state.
	/// </summary>
	public static bool togglePause()
	{
		setPause(!isPaused, true);
		return isPaused;
	}
}
