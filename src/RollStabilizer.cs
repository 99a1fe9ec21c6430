/*
 * Rotates the up vector by the current spin over stability/speed seconds and applies torque,
 * scaled by speed squared, pulling that predicted up back toward world up.
 */
using UnityEngine;

public class RollStabilizer : MonoBehaviour
{
	public float stability = 0.3f;
	public float speed = 2f;

	private void FixedUpdate()
	{
		var predictedUp = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * stability / speed, rigidbody.angularVelocity) * transform.up;
		var torque = Vector3.Cross(predictedUp, Vector3.up);
		rigidbody.AddTorque(torque * this.speed * this.speed);
	}
}
