/// <summary>
/// One layer, by number.
/// </summary>
[System.Serializable]
public class SingleUnityLayer
{
	public int m_LayerIndex;

	public int Mask
	{
		get { return 1 << m_LayerIndex; }
	}
}
