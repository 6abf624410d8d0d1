using UnityEngine;

/// <summary>
/// A wall that breaks after m_HitPoint hits and tells the GameManager once.
/// </summary>
public class Breakable : Hitable
{
	[HideInInspector] public bool m_Destructed;

	override protected void processHit(IWeapon a_weapon)
	{
		if (m_Destructed)
			return;

		m_HitPoint--;

		if (m_HitPoint <= 0) {
			m_Destructed = true;
			FindObjectOfType<GameManager> ().BreakWall ();
		}
	}
}
