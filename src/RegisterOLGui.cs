using UnityEngine;

public class RegisterOLGui : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Polls each frame until the motor exists, then registers itself once and stops updating.
		if(LocalPlayer.instance.motor!=null)
		{
			LocalPlayer.instance.motor.opposingLaneGui = this.gameObject;
			this.enabled=false;
		}
	}
}
