using UnityEngine;

public class uvScaler : MonoBehaviour {

	public AnimationCurve curve;
	private float timer;
	private float time;
	// Use this for initialization
	void Start () {
		time = curve.keys[curve.length-1].time;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// Restarts the curve after its last key.
		if (timer > time)
		{
			timer = 0;
		}
		float value = curve.Evaluate(timer);
		
		// The offset centres the scaled texture: a value of 0.5 gives offset 0.25, so the middle
		// half of the texture fills the mesh.
		renderer.material.mainTextureOffset =  new Vector2((1 - value)/2, (1 - value)/2);
		renderer.material.mainTextureScale = new Vector2(value, value);
	}
}
