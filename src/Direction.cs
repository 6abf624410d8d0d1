/// <summary>
/// Sides of a box. The values 0 to 3 index MovableController's per-side arrays.
/// </summary>
public enum Direction
{
	TOP,
	RIGHT,
	BOTTOM,
	LEFT
}
