using UnityEngine;

/// <summary>
/// A coin worth m_Amount. PlayerPrefs holds m_id as 1 once it was taken in a finished run.
/// </summary>
public class Money : MonoBehaviour
{
	public int m_Amount = 10;
	public string m_id;

	void Start()
	{
		if (PlayerPrefs.GetInt (m_id) == 1) {
			Destroy (gameObject);
		}
	}
}
