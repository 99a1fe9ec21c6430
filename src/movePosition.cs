using UnityEngine;

public class movePosition : MonoBehaviour {

public Vector3 vector;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {

		// Inside FixedUpdate, Time.deltaTime gives the fixed step, so vector is a speed in local
		// units per second.
		transform.Translate(vector*Time.deltaTime);//VectorMove
	
	}
}
