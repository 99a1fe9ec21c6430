using UnityEngine;

//! Extremely simple cam that smoothly looks at a target point.

public class CamSmoothLookAtFromPos : MonoBehaviour {
	//! The place we look at from
	public Transform pos;
	//! The target to look at
	public Transform target;
	
	public float damping = 6.0f;
	
	//! Offsets from the look-at-from position.
	public float positionZ = -10.0f;
	public float positionY = 2.0f;
	
	void LateUpdate() {
    // Without a target the camera neither turns nor follows the anchor.
    if (!target) return;

    //Get target position or target's rigidbody center of mass
    Vector3 lookAtPos;
    if (target.rigidbody) lookAtPos = target.rigidbody.worldCenterOfMass;
    else lookAtPos = target.position;

		// Rotate towards the target
		Quaternion toTarget = Quaternion.LookRotation(lookAtPos - transform.position);
    transform.rotation = Quaternion.Slerp(transform.rotation, toTarget, Time.deltaTime * damping );
	
		if (pos) {
      // Uses transform.forward after this frame's rotation, so a negative positionZ places the
      // camera behind the anchor along its own view line.
      transform.position = pos.transform.position + Vector3.up * positionY + transform.forward * positionZ;
    }
  }

  void Start () {
    if (rigidbody) rigidbody.freezeRotation = true;
  }
}
