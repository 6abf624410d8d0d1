using UnityEngine;
using UnityEngine.SceneManagement;
using InControl;

/// <summary>
/// Base of the scene managers: the scene's state, its player, scene loads and menu input.
/// </summary>
public abstract class AbstractSceneManager : MonoBehaviour
{
	protected SceneState m_State;

	// Null in a scene without a player.
	protected MovableController m_Player;

	public virtual void Awake()
	{

	}

	public virtual void Start()
	{
		m_Player = FindObjectOfType<FinalPlayerController> ();
	}

	protected void Load(string a_Scene)
	{
		// A scene loaded from the pause menu would otherwise stay frozen.
		Time.timeScale = 1;
		SceneManager.LoadScene (a_Scene);
	}

	protected bool action1WasPressed()
	{
		return InputManager.ActiveDevice.Action1.WasPressed;
	}

	protected bool action2WasPressed()
	{
		return InputManager.ActiveDevice.Action2.WasPressed;
	}

	protected bool upKeyWasPressed()
	{
		return InputManager.ActiveDevice.DPadUp.WasPressed;
	}

	protected bool downKeyWasPressed()
	{
		return InputManager.ActiveDevice.DPadDown.WasPressed;
	}
}
