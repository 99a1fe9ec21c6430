using UnityEngine;

public class mirrorDistortion : MonoBehaviour {

	public AnimationCurve curve;
	public float delay;
	private float timer;
	private float time;
	// Use this for initialization
	void Start () {
		// The curve needs at least one key; its last key sets the loop length.
		time = curve.keys[curve.length-1].time;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// The curve restarts delay seconds after its last key.
		if (timer > time + delay)
		{
			timer = 0;
		}
		float value = curve.Evaluate(timer);
		renderer.material.SetFloat("_NomralMix", value);
	}
}
