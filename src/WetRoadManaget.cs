/*
 * Loops a wetness value along wetCurve and pushes it into the given materials' wet, sky and
 * reflection strengths. The reflection camera is switched off while wetness is above 0.9.
 */
using UnityEngine;

public class WetRoadManaget : MonoBehaviour {		
	public ReflectionFx fxCamera;
	public AnimationCurve wetCurve;
	public Material[] mats;
	float time;
	void Start () {
		
	}
	
	void Update () {
		time += Time.deltaTime;
		// The clock wraps at the time of the curve's last key, so the cycle repeats.
		if (time >= wetCurve.keys [wetCurve.keys.Length - 1].time) {
			time = 0;
		}
		float wetness = wetCurve.Evaluate (time);
		if (wetness > 0.9f) {
			fxCamera.isActive = false;
		} else {
			fxCamera.isActive = true;
		}
		foreach (Material m in mats) {
			// Example: wetness = 0.5 gives wet power 0.7, sky and reflection 0.25 each.
			m.SetFloat ("_WetPower", Mathf.Clamp01 (0.2f + (wetness)));
			m.SetFloat ("_Sky_power", (1 - wetness) / 2);
			m.SetFloat ("_ReflAmount", (1 - wetness) / 2);
		}
	}
}
