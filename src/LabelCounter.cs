using System;
using UnityEngine;

/// <summary>
/// Counts a number up (or down) on its label over a time, then calls CompleteEvent.
/// </summary>
public class LabelCounter : MonoBehaviour
{
	public UILabel label;
	public Action<LabelCounter> CompleteEvent;

	private int from;
	private int to;
	private float duration;
	private float elapsed;
	private bool realTime;
	private bool counting;

	/// <summary>
	/// realTime counts in unscaled time, so it also runs while the game is slowed or paused.
	/// </summary>
	public void SetNumber(int number, float time, int from, bool realTime)
	{
		this.from = from;
		to = number;
		duration = time;
		elapsed = 0f;
		this.realTime = realTime;
		counting = true;
		label.text = from.ToString();
	}

	void Update()
	{
		if (!counting)
		{
			return;
		}
		elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		float k = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
		label.text = ((int)(from + (to - from) * k)).ToString();
		if (k < 1f)
		{
			return;
		}
		counting = false;
		CompleteEvent.CallCallback(this);
	}
}
