/*
 * Shows the brake hint once per process, skipping the first scene instance that starts. It then
 * fades the sprite's alpha to zero over appearTime seconds and hides it.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections;

public class UseBrakeNotification : MonoBehaviour
{
	public UISprite useBrakes;
	private static bool firstRun;
	public float appearTime = 7;
	private static bool showed;

	IEnumerator Start ()
	{
		// Static flags persist across scenes: the first Start only marks firstRun, the second
		// shows the hint, and showed blocks every later one.
		if (!firstRun) {
			firstRun = true;
			yield break;
		}
		if (showed)
			yield break;

		showed = true;
		useBrakes.gameObject.SetActive (true);

		HOTween.To (useBrakes, appearTime, new TweenParms () 
		           .Prop ("alpha", 0)
		           .Ease(EaseType.Linear)
		           .OnComplete ((data) => {
			useBrakes.gameObject.SetActive (false);
		}));
	}
}
