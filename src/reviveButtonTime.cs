/*
 * Runs the revive countdown shown after a crash. The object starts disabled; enabling it
 * subscribes to finger taps and to the full-screen ad closing, and disabling unsubscribes. A tap
 * revives either through a rewarded video when the reason is Ok, or directly through
 * GamePlayManager for other reasons. When the timer runs out, the finish window is requested.
 */
using UnityEngine;

public class reviveButtonTime : MonoBehaviour {

	public float time = 30f;
	public float initialtime = 30f;
	public UISlider slider;

	public TBFingerDown tbTap;
	public ReviveReason reason;

	// Use this for initialization
	void Start () {
		gameObject.SetActive (false);
	}

	bool started;
	void OnEnable () {
		// The remaining time becomes the full range of the slider for this showing.
		initialtime = time;
		started = true;
		slider.value = 1;
		if (tbTap != null) {
			tbTap.OnFingerDown += OnTap;
		}
		ShowFullScreenAds.AdClosed += ReviveForAds;
		
		Race race = DataModel.RaceManager.CurrentRace;
		// With no current race, the object disables itself again, which runs OnDisable and removes
		// the handlers just added.
		if (race == null) {
			gameObject.SetActive (false);
			return;
		}

	}

	void OnDisable () {
		if (tbTap != null) {
			tbTap.OnFingerDown -= OnTap;
		}

		ShowFullScreenAds.AdClosed -= ReviveForAds;
	}

	void OnTap (TBFingerDown sender)
	{
		// For the Ok reason, a revive needs a finished video; the revive manager is told to wait
		// first.
		if (reason == ReviveReason.Ok) {
			if (VideoManager.CanShowVideo ()) {
				ReviveManager.Instance.WaitForContinue ();

				VideoManager.ShowVideo (ReviveForReason);
			}
		} else {		
			// Other reasons try a direct revive, and lack of gold opens the one-button money
			// window.
			ReviveStatus status = GamePlayManager.instance.ReviveCar (reason);
			if (status == ReviveStatus.NoGold) {
				ME.Windows.Show (ME.Windows.WindowType.NotEnoughMoneyOneButton);
			}
		}
	}

	void ReviveForReason (UnityEngine.Advertisements.ShowResult result)
	{
		if (result != UnityEngine.Advertisements.ShowResult.Finished)
			return;

		GamePlayManager.instance.ReviveCar (reason);
	}

	void ReviveForAds (GoogleMobileAds.Api.InterstitialAd ad)
	{
		// A closed interstitial ad counts as a finished video and revives.
		ReviveForReason (UnityEngine.Advertisements.ShowResult.Finished);
	}

	public void OnClick ()
	{
		OnTap (null);
	}

	// Update is called once per frame
	void Update () {
		if (!started)
			return;

		// Unscaled time keeps the countdown running while Time.timeScale is 0.
		time -= Time.unscaledDeltaTime;
		slider.value = GameSystem.mapRange (0, initialtime, 0, 1, time);
		// Stays true on every later frame until the object is disabled, so the request repeats
		// each frame until then.
		if (time <= 0) {
			ReviveManager.Instance.HideAndShowFinishWindow(false);	
		}
	}
}
