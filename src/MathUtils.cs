using UnityEngine;

public static class MathUtils
{
	/// <summary>
	/// Unsigned angle between the two vectors, in degrees.
	/// </summary>
	public static float Angle(Vector2 a_From, Vector2 a_To)
	{
		return Vector2.Angle (a_From, a_To);
	}
}
