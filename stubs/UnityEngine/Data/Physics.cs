// Stand-in for Unity 4's physics types (no physics engine here): bodies keep their values, torque only changes the angular velocity, rays hit the world boxes of box colliders, collisions are what the host sends.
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
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		// The world box, axis-aligned (the object's rotation is left out).
		public Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
	}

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
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = -1) => Raycast(origin, direction, out _, distance, layerMask);

		// The nearest enabled, non-trigger box collider on the mask's layers; as in Unity, a box the ray starts in is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = -1)
		{
			hit = default;
			direction = direction.normalized;
			foreach (var box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || box.isTrigger || (layerMask & 1 << box.gameObject.layer) == 0) continue;
				Bounds b = box.bounds;
				if (b.Contains(origin)) continue;
				float near = 0, far = distance;
				int axis = -1;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (direction[i] == 0) { if (origin[i] < b.min[i] || origin[i] > b.max[i]) near = far + 1; continue; }
					float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
					if (Mathf.Min(t1, t2) > near) { near = Mathf.Min(t1, t2); axis = i; }
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (near > far || axis < 0 || hit.collider != null && near >= hit.distance) continue;
				var normal = Vector3.zero;
				normal[axis] = -Mathf.Sign(direction[axis]);
				hit = new RaycastHit { point = origin + direction * near, normal = normal, distance = near, collider = box };
			}
			return hit.collider != null;
		}
	}
}
