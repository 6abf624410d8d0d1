using UnityEngine;

/// <summary>
/// Where the level's player appears, and which way it faces.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
	public Direction m_spawnFacingDirection = Direction.RIGHT;
}
