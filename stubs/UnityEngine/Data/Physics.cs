// Stand-in for Unity 4's physics types (no physics engine here): bodies keep their values, torque only changes the angular velocity, rays hit nothing, collisions are what the host sends.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1;
		public bool isKinematic, freezeRotation;
		public Vector3 worldCenterOfMass => transform.localToWorldMatrix.MultiplyPoint3x4(centerOfMass);
		public void AddTorque(Vector3 torque) { if (!freezeRotation) angularVelocity += torque / mass * Time.deltaTime; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
	}
	public class WheelCollider : Collider { public Vector3 center; public float radius = 0.5f; }

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	// Filled by the host when it reports a collision: the other object, its collider and the contacts.
	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Transform transform => gameObject != null ? gameObject.transform : null;
		public Rigidbody rigidbody => gameObject != null ? gameObject.GetComponent<Rigidbody>() : null;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = -1) => false;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = -1) { hit = default; return false; }
	}
}
