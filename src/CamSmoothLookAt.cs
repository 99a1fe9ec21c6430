using UnityEngine;

//! Extremely simple cam that smoothly looks at a target point.

public class CamSmoothLookAt : MonoBehaviour {
	//! The target to look at
	public Transform target;
	public float damping = 6.0f;

  //! Useful to be able to smoothly lerp over the move.
  private Vector3 m_Pos;

  private float m_fov;
  private float m_savedFov;
  private Camera m_Camera;

	public float minFov = 10f; // Min amount to zoom in
	public float maxFov = 60f; // Max amount to zoom out
	public float fovSensitivity = 20.0f; // How sensitive the FOV is to user-input
	public float fovDamping = 4.0f; // How quickly the FOV changes from its current value to its target value

	public float moveSpeed = 2f; // The speed at which the camera moves in response to user input
	public float moveDamping = 5f; // How quickly the camera changes from its current position to its target position

	void Start() {
    m_Pos = transform.position;
    m_Camera = GetComponent<Camera>();

    if (m_Camera) {
      m_fov = m_Camera.fieldOfView;
      m_savedFov = m_Camera.fieldOfView;
    }
    if (rigidbody) rigidbody.freezeRotation = true;
  }

  void OnEnable() {
    // Resync the target point so re-enabling does not glide back toward where the camera was when
    // it was disabled.
    m_Pos = transform.position;

    if (m_Camera) m_fov = m_Camera.fieldOfView;
  }

  void OnDisable() {
    // Restores the field of view captured in Start, undoing any scroll zoom.
    if (m_Camera) m_Camera.fieldOfView = m_savedFov;
  }

	void LateUpdate () {
    if (!target) return;

    //Get target position or target's rigidbody center of mass
    Vector3 lookAtPos;
    if (target.rigidbody) lookAtPos = target.rigidbody.worldCenterOfMass;
    else lookAtPos = target.position;

		// Input - moving up/down, backwards/forwards, sideways
		float whatMoveSpeed = moveSpeed * Time.deltaTime;
		m_Pos += Input.GetAxis("Sideways") * transform.right * whatMoveSpeed;
		m_Pos += Input.GetAxis("Upwards") * transform.up * whatMoveSpeed;
		// Forward is flattened to the horizontal plane, so pitching toward the target never adds
		// vertical motion. It is normalized to keep the speed constant.
		m_Pos += Input.GetAxis("Forwards") * new Vector3(transform.forward.x, 0, transform.forward.z).normalized * whatMoveSpeed;

		// Closes a share of the remaining gap each frame. With moveDamping 5 at 0.02 s per frame,
		// that is 10%.
		transform.position = Vector3.Lerp(transform.position, m_Pos, moveDamping * Time.deltaTime);

		// Rotate towards target
    Quaternion toTarget = Quaternion.LookRotation(lookAtPos - transform.position);
    transform.rotation = Quaternion.Slerp(transform.rotation, toTarget, Time.deltaTime * damping);

		//Adjust FOV
		if (m_Camera) {
			// Scrolling up lowers the target field of view, which zooms in. Only the target is
			// clamped; the camera eases toward it.
			m_fov -= Input.GetAxis("Mouse ScrollWheel") * fovSensitivity;
			m_fov = Mathf.Clamp(m_fov, minFov, maxFov);
			m_Camera.fieldOfView = Mathf.Lerp(m_Camera.fieldOfView, m_fov, fovDamping * Time.deltaTime);
		}
  }
}
