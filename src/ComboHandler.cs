using UnityEngine;

/// <summary>
/// Tells how many hits a combo held once it ends.
/// </summary>
public class ComboHandler : MonoBehaviour
{
	public static ComboHandler instance;

	public delegate void ComboEvent(int a_hits);
	public event ComboEvent OnCombo;

	void Awake()
	{
		instance = this;
	}

	public void EndCombo(int a_hits)
	{
		if (OnCombo != null) {
			OnCombo (a_hits);
		}
	}
}
