using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools a scene's reusable objects. Always there.
/// </summary>
public class PoolManager
{
	public static readonly PoolManager instance = new PoolManager ();

	public string m_SceneName;
	List<GameObject> m_Pooled = new List<GameObject> ();

	/// <summary>
	/// Starts the scene's pool afresh: what an earlier scene pooled went with it.
	/// </summary>
	public void Initialize(string a_SceneName)
	{
		m_SceneName = a_SceneName;
		m_Pooled.Clear ();
	}
}
