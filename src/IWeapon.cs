/// <summary>
/// What hits: whether it is active now and its WeaponType; FinalPlayerController is one.
/// </summary>
public interface IWeapon
{
	bool WeaponActive { get; }
	WeaponType WeaponType { get; }
}
