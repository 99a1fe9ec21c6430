// Stand-in for NGUI 3.x's tweeners: they run from Update in real time and switch themselves off when done.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public Method method;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public float tweenFactor;

	protected abstract void OnUpdate(float factor);

	/// <summary>
	/// The tween plays once, forward only, in this stub; NGUI's UITweener also loops or ping-pongs
	/// by its style, waits out a delay, shapes the factor with its animation curve and fires
	/// onFinished, none of which happens here.
	/// </summary>
	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		tweenFactor = duration > 0f ? Mathf.Clamp01(tweenFactor + dt / duration) : 1f;
		Sample(tweenFactor);
		if (tweenFactor >= 1f) enabled = false;
	}

	public void Sample(float f)
	{
		const float pi = Mathf.PI;
		if (method == Method.EaseIn) f = 1f - Mathf.Sin(0.5f * pi * (1f - f));
		else if (method == Method.EaseOut) f = Mathf.Sin(0.5f * pi * f);
		else if (method == Method.EaseInOut) f -= Mathf.Sin(f * 2f * pi) / (2f * pi);
		OnUpdate(f);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }

	protected override void OnUpdate(float f) => value = from * (1f - f) + to * f;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tp = go.GetComponent<TweenPosition>();
		if (tp == null) tp = go.AddComponent<TweenPosition>();
		tp.from = tp.value;
		tp.to = pos;
		tp.duration = duration;
		tp.tweenFactor = 0f;
		tp.enabled = duration > 0f;
		if (duration <= 0f) tp.Sample(1f);
		return tp;
	}
}
