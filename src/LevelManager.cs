using UnityEngine;

/// <summary>
/// The levels and the best stars of each, kept across scenes. Null until the menu creates it.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager instance;

	[System.Serializable]
	public class Level
	{
		public string m_levelName;
		public string m_tutorialText;
		// In seconds; -1 for no limit.
		public int m_time = -1;
		public int m_stars;
	}

	public Level[] m_levels;
	public int m_currentLevel;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Keeps the current level's best.
	/// </summary>
	public void SetLevelDone(int a_Stars)
	{
		Level level = m_levels [m_currentLevel];
		if (a_Stars > level.m_stars) {
			level.m_stars = a_Stars;
		}
	}

	public bool AreAllLevel3Stars()
	{
		foreach (Level level in m_levels) {
			if (level.m_stars < 3)
				return false;
		}
		return true;
	}
}
