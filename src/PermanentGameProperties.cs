using UnityEngine;

/// <summary>
/// What the game saves in PlayerPrefs, kept across scenes.
/// </summary>
public class PermanentGameProperties : MonoBehaviour
{
	public static PermanentGameProperties instance;

	public int Money
	{
		get { return PlayerPrefs.GetInt ("Money"); }
		set { PlayerPrefs.SetInt ("Money", value); }
	}

	// 1 once the End scene was shown.
	public int RealHero
	{
		get { return PlayerPrefs.GetInt ("RealHero"); }
		set { PlayerPrefs.SetInt ("RealHero", value); }
	}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
	}
}
