using UnityEngine;

namespace ME {

	/// <summary>
	/// Light box collider: a box of the given size around center (local offset), scaled by the
	/// transform's local scale and kept axis-aligned in world space.
	/// </summary>
	public class MECollider : MonoBehaviour {

		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public MEMath.Bounds GetBounds() {
			Vector3 scale = this.transform.localScale;
			return new MEMath.Bounds(this.transform.position + this.center, new Vector3(this.size.x * scale.x, this.size.y * scale.y, this.size.z * scale.z));
		}

		public bool Intersects(MECollider other, out MEMath.Bounds.HitInfo hitInfo) {
			return this.GetBounds().Intersects(other.GetBounds(), out hitInfo);
		}

	}

}
