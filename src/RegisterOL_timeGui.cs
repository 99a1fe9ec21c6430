using UnityEngine;

public class RegisterOL_timeGui : MonoBehaviour {

	// Runs each frame until the motor exists and the label is registered with it.
	void Update () {
		if(LocalPlayer.instance.motor!=null)
		{
			LocalPlayer.instance.motor.opposingLaneTime = GetComponent<UILabel>();
			this.enabled=false;
		}
	}
	
}
