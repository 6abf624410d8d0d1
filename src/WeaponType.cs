/// <summary>
/// What hits: the player's own hit, a thrown case or a bomb.
/// </summary>
public enum WeaponType
{
	PLAYER,
	CASE,
	BOMB
}
