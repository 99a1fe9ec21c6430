using UnityEngine;

/// <summary>
/// Math helpers of the ME framework.
/// </summary>
public static class MathX
{
	/// <summary>
	/// Point of item index out of count on a circle of radius, the items angle radians apart and
	/// centred on the top of the circle; offset turns them all further.
	/// </summary>
	public static Vector2 ArrangeByCircle(int index, int count, float angle, float radius, float offset)
	{
		double a = offset + angle * (index - (count - 1) / 2f);
		return new Vector2((float)System.Math.Sin(a) * radius, (float)System.Math.Cos(a) * radius);
	}
}
