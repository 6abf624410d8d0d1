using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes its object, then leaves it where it was.
/// </summary>
public class ScreenShake : MonoBehaviour
{
	public static ScreenShake instance;

	public float SHAKE_INTENSITY = 2f;
	public float TIME_SHAKE = 0.2f;
	public float TIME_FADE = 0.1f;

	Vector3 m_Rest;
	bool m_Shaking;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// x: the intensity in pixels, y: how long it shakes at full intensity, z: how long it then
	/// fades out.
	/// </summary>
	public static Vector3 BuildVector(float a_Intensity, float a_Time, float a_Fade)
	{
		return new Vector3 (a_Intensity, a_Time, a_Fade);
	}

	public void Shake(Vector3 a_Shake)
	{
		// A new shake replaces a running one from the same rest position.
		if (m_Shaking) {
			StopAllCoroutines ();
			transform.localPosition = m_Rest;
		}
		StartCoroutine (cr_shake (a_Shake));
	}

	IEnumerator cr_shake(Vector3 a_Shake)
	{
		m_Shaking = true;
		m_Rest = transform.localPosition;

		for (float t = 0; t < a_Shake.y + a_Shake.z; t += Time.deltaTime) {
			float intensity = a_Shake.x * Mathf.Clamp (1 - (t - a_Shake.y) / a_Shake.z, 0, 1);
			transform.localPosition = m_Rest + new Vector3 (Random.Range (-intensity, intensity), Random.Range (-intensity, intensity), 0);
			yield return null;
		}

		transform.localPosition = m_Rest;
		m_Shaking = false;
	}
}
