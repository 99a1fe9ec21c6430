/*
 * In the editor, draws a sphere gizmo at the contact point whenever the two assigned colliders
 * intersect.
 */
using UnityEngine;

public class BoundsTest : MonoBehaviour 
{
	public ME.MECollider col1;
	public ME.MECollider col2;
	
	public void OnDrawGizmos()
	{
		ME.MEMath.Bounds.HitInfo hitInfo;

		if (col1.Intersects (col2, out hitInfo))		
		{
			Gizmos.DrawSphere (hitInfo.collisionPoint, 1.0f);	
		}
	}
}
