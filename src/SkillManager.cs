using UnityEngine;

/// <summary>
/// The player's skills, kept across scenes. Null until the menu creates it.
/// </summary>
public class SkillManager : MonoBehaviour
{
	public static SkillManager instance;

	[System.Serializable]
	public class Skill
	{
		public bool m_owned;
	}

	public Skill[] m_skills;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
	}
}
