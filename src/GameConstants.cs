/// <summary>
/// Names of the player's animation clips.
/// </summary>
public static class GameConstants
{
	public const string ANIM_PLAYER_IDLE = "Idle";
}
