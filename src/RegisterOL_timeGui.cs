using UnityEngine;

public class RegisterOL_timeGui : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs once only; if the motor does not exist yet, the label is never registered.
		if(LocalPlayer.instance.motor!=null)
		{
			LocalPlayer.instance.motor.opposingLaneTime = GetComponent<UILabel>();
			this.enabled=false;
		}
	}
	
}
