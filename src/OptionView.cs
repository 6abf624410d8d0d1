using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pause menu entry; its text's colour shows whether it is selected.
/// </summary>
public class OptionView : MonoBehaviour
{
	public Color m_SelectedColor = Color.yellow;
	public Color m_UnselectedColor = Color.white;

	public bool Selected
	{
		set { GetComponent<Text> ().color = value ? m_SelectedColor : m_UnselectedColor; }
	}
}
