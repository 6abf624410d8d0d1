/// <summary>
/// Implemented by what an IWeapon can hit; both flags default to false.
/// </summary>
public interface IHitable
{
	bool Hit(IWeapon a_weapon, bool a_byPassCheckType = false, bool a_byPassCheckActive = false);
}
