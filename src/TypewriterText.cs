using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Types a text into its Text one letter at a time.
/// </summary>
public class TypewriterText : MonoBehaviour
{
	public float m_LetterTime = 0.03f;

	public delegate void TypewriterEvent();
	public event TypewriterEvent OnStop;

	Text m_Text;

	void Awake()
	{
		m_Text = GetComponent<Text> ();
	}

	/// <summary>
	/// Raises OnStop once the whole text shows.
	/// </summary>
	public void LaunchEffect(string a_Text, float a_Delay)
	{
		StopAllCoroutines ();
		StartCoroutine (cr_type (a_Text, a_Delay));
	}

	public void UpdateText(string a_Text)
	{
		StopAllCoroutines ();
		m_Text.text = a_Text;
	}

	IEnumerator cr_type(string a_Text, float a_Delay)
	{
		m_Text.text = string.Empty;
		yield return new WaitForSeconds (a_Delay);

		for (int i = 1; i <= a_Text.Length; i++) {
			m_Text.text = a_Text.Substring (0, i);
			yield return new WaitForSeconds (m_LetterTime);
		}

		if (OnStop != null) {
			OnStop ();
		}
	}
}
