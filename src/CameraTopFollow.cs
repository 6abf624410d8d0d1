using UnityEngine;

public class CameraTopFollow : MonoBehaviour
{
	/// <summary>
	/// Moves the camera onto the point, keeping its depth.
	/// </summary>
	public void StartCinematic(Vector3 a_Point)
	{
		transform.position = new Vector3 (a_Point.x, a_Point.y, transform.position.z);
	}
}
