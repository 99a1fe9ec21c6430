// Stand-in for the vehicle-physics scripts the game drives (CarControl, CarVisuals, CarSound, CamSmoothFollow, CamFreeView; no physics here): Move changes the speed and moves the car forward, the follow camera sits behind and above its target.
using UnityEngine;

public class CarControl : MonoBehaviour
{
	public float currentSpeed, steerInput, motorInput, handbrakeInput;
	public int gearInput;
	public float topSpeed = 1.5f, nitroFactor = 1.3f, acceleration = 0.5f, deceleration = 0.2f, brakeForce = 1.5f, driftDrag = 0.3f;
	public float metresPerSpeedUnit = 30f, steerDegrees = 20f, jumpStrength = 0.3f;
	public Transform point;
	public Vector3 splineDirection = Vector3.forward;
	public WheelCollider[] leftWheels, rightWheels;

	public void Move(float steer, float gas, float brake, float drift, bool nitro, bool isPlayer)
	{
		steerInput = steer; motorInput = gas; handbrakeInput = drift;
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null) currentSpeed = body.velocity.magnitude / metresPerSpeedUnit;
		float dt = Time.deltaTime, top = topSpeed * Mathf.Clamp01(gas) * (nitro ? nitroFactor : 1f);
		if (currentSpeed < top) currentSpeed = Mathf.Min(top, currentSpeed + acceleration * (nitro ? 2f : 1f) * dt);
		else currentSpeed = Mathf.Max(top, currentSpeed - deceleration * dt);
		currentSpeed = Mathf.Max(0f, currentSpeed - (brake * brakeForce + drift * driftDrag) * dt);
		transform.Rotate(0f, steer * steerDegrees * Mathf.Min(currentSpeed, 1f) * dt, 0f);
		Vector3 velocity = transform.forward * currentSpeed * metresPerSpeedUnit;
		transform.position += velocity * dt;
		if (body != null) body.velocity = velocity;
	}
}

public class CarVisuals : MonoBehaviour { public ParticleSystem crashEffect, sparksEffect, sparksStayEffect; }

public class CarSound : MonoBehaviour
{
	public AudioSource nitroSound;
	public bool nitroPlaying;
	public void StartNitro() { nitroPlaying = true; if (nitroSound != null) nitroSound.Play(); }
	public void EndNitro() { nitroPlaying = false; if (nitroSound != null) nitroSound.Stop(); }
}

public class CamSmoothFollow : MonoBehaviour
{
	public static CamSmoothFollow instance;
	public Transform target;
	public float distance = 9.3f, height = 5.8f, targetHeightRatio = 0.3f;
	void Awake() => instance = this;
	void OnDestroy() { if (instance == this) instance = null; }
	void LateUpdate()
	{
		if (target == null) return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.rotation = Quaternion.LookRotation(target.position + Vector3.up * height * targetHeightRatio - transform.position);
	}
}

public class CamFreeView : MonoBehaviour { }
