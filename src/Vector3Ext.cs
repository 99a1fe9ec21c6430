/*
 * Rotates a vector by angle degrees around the world up axis through the origin.
 */
using UnityEngine;

public static class Vector3Ext
{
    public static Vector3 RotateAround(this Vector3 v, Vector3 pivot, float angle)
    {
        Quaternion rot = Quaternion.AngleAxis(angle, Vector3.up);
        return rot*v;
    }
}
