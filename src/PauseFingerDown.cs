/*
 * Toggles the pause when its touch button is pressed, but only while the current race is Idle or
 * Paused, then plays an optional effect; the listener is attached only while enabled.
 */
using UnityEngine;

public class PauseFingerDown : MonoBehaviour
{
	public TBFingerDown tb_down;
	public ParticleSystem Vfx;

	public void OnEnable()
	{
		if (tb_down != null)
		{
			tb_down.OnFingerDown +=OnFingerDown;
		}
	}
	
	public void OnDisable()
	{
		if (tb_down != null)
		{
			tb_down.OnFingerDown -=OnFingerDown;
		}
	}
	
	public void OnFingerDown (TBFingerDown down)
	{
		var race = DataModel.RaceManager.CurrentRace;

		if (race.Status != RaceState.Idle && race.Status !=RaceState.Paused)
		{
			return;
		}

		var paused = PauseManager.togglePause();
		Unpause.PauseGame(paused, false);

		if (Vfx!=null)
		    Vfx.Play();
	}
}
