using System;
using UnityEngine;

namespace ME {

	/// <summary>
	/// Math of the ME framework.
	/// </summary>
	public static class MEMath {

		/// <summary>
		/// Axis-aligned box given by its corners.
		/// </summary>
		public struct Bounds {

			public struct HitInfo {
				public Vector3 collisionPoint;
			}

			public Vector3 min;
			public Vector3 max;

			public Bounds(Vector3 center, Vector3 size) {
				this.min = new Vector3(center.x - size.x / 2f, center.y - size.y / 2f, center.z - size.z / 2f);
				this.max = new Vector3(center.x + size.x / 2f, center.y + size.y / 2f, center.z + size.z / 2f);
			}

			/// <summary>
			/// The boxes intersect when they overlap on all three axes (touching counts); the hit point
			/// is the centre of the overlap.
			/// </summary>
			public bool Intersects(Bounds other, out HitInfo hitInfo) {
				hitInfo = new HitInfo();
				float minX = Math.Max(this.min.x, other.min.x), maxX = Math.Min(this.max.x, other.max.x);
				float minY = Math.Max(this.min.y, other.min.y), maxY = Math.Min(this.max.y, other.max.y);
				float minZ = Math.Max(this.min.z, other.min.z), maxZ = Math.Min(this.max.z, other.max.z);
				if (minX > maxX || minY > maxY || minZ > maxZ) return false;
				hitInfo.collisionPoint = new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, (minZ + maxZ) / 2f);
				return true;
			}

		}

	}

}
