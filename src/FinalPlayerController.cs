using UnityEngine;

/// <summary>
/// The player: a MovableController that is also the player's weapon. Its sprite and animator sit
/// on a child.
/// </summary>
public class FinalPlayerController : MovableController, IWeapon
{
	public WeaponType m_WeaponType = WeaponType.PLAYER;
	public bool m_WeaponActive;

	// 1 faces right, -1 left.
	public int m_FacingDirection = 1;

	public bool WeaponActive
	{
		get { return m_WeaponActive; }
	}

	public WeaponType WeaponType
	{
		get { return m_WeaponType; }
	}

	public void SwitchSprite()
	{
		GetComponentInChildren<tk2dSprite> ().FlipX = m_FacingDirection < 0;
	}

	/// <summary>
	/// A clip that is already playing goes on unless a_Restart is set.
	/// </summary>
	public void PlayAnimation(string a_Animation, bool a_Restart)
	{
		tk2dSpriteAnimator animator = GetComponentInChildren<tk2dSpriteAnimator> ();
		if (a_Restart || !animator.IsPlaying (a_Animation)) {
			animator.Play (a_Animation);
		}
	}
}
