/// <summary>
/// In pixels and seconds; a tile is 16 pixels.
/// </summary>
public static class PhysicsConstants
{
	public const float GRAVITY = 1000f;

	// Back-off of the outer raycasts, and the margin of the inner ones.
	public const float RAYCAST_DELTA = 1f;
	public const float PHYSICS_PRECISION = 0.01f;
	public const float RAYCAST_MAXDISTANCE = 64f;

	public const int COLLISION_FRAMES_SAVED = 3;

	public const float MAX_X_VELOCITY = 160f;
	public const float MAX_Y_VELOCITY_ASC = 400f;
	public const float MAX_Y_VELOCITY_DSC = 320f;
}
