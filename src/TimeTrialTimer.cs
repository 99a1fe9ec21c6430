using System;
using UnityEngine;

/// <summary>
/// Countdown of a time trial shown as mm:ss; it counts while the race runs and tells once when the
/// time is out.
/// </summary>
public class TimeTrialTimer : MonoBehaviour
{
	public UILabel TimerLabel;
	public bool shouldCount;

	public event Action<TimeTrialTimer> TimeTrialTimeIsOut;

	private float timeLeft;

	public void SetTimeToDrive(float seconds)
	{
		timeLeft = seconds;
		shouldCount = true;
		UpdateLabel();
	}

	void Update()
	{
		var race = DataModel.RaceManager.CurrentRace;
		if (!shouldCount || race == null || race.Status != RaceState.Playing)
		{
			return;
		}
		timeLeft = Math.Max(timeLeft - Time.deltaTime, 0f);
		UpdateLabel();
		if (timeLeft <= 0f)
		{
			shouldCount = false;
			TimeTrialTimeIsOut.CallCallback(this);
		}
	}

	void UpdateLabel()
	{
		int seconds = (int)Math.Ceiling(timeLeft);
		TimerLabel.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}
}
