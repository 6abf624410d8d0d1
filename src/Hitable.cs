/*
 * A hit is accepted only when the weapon is active and its type is listed in m_AffectedBy, and a
 * flag can skip either check; accepted hits go to the overridable processHit hook.
 */
using UnityEngine;

public class Hitable : MonoBehaviour, IHitable
{
	public float m_HitPoint;
	public WeaponType[] m_AffectedBy;

	public bool Hit(IWeapon a_weapon, bool a_byPassCheckType = false, bool a_byPassCheckActive = false)
	{
		if (a_byPassCheckActive || a_weapon.WeaponActive)
        {
			if (a_byPassCheckType || IsAffectedBy(a_weapon))
            {
				processHit(a_weapon);
				return true;
			}
		}

		return false;
	}

	virtual protected void processHit(IWeapon a_weapon)
	{

	}

	public virtual bool IsAffectedBy(IWeapon a_weapon)
	{
		return !(System.Array.IndexOf(m_AffectedBy, a_weapon.WeaponType) == -1);
    }
}
