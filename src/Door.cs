using UnityEngine;

/// <summary>
/// The shop's door. It closes behind the player on the side the player left it by.
/// </summary>
public class Door : MonoBehaviour
{
	public delegate void DoorEvent();
	public event DoorEvent OnDoorCloseRight;
	public event DoorEvent OnDoorCloseLeft;

	public void Close(Direction a_Side)
	{
		if (a_Side == Direction.RIGHT && OnDoorCloseRight != null)
			OnDoorCloseRight ();
		if (a_Side == Direction.LEFT && OnDoorCloseLeft != null)
			OnDoorCloseLeft ();
	}
}
