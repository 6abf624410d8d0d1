using System.Collections.Generic;

/// <summary>
/// The client lines for one star score.
/// </summary>
public class Category
{
	public int m_score;
	public List<Dialogue> m_dialogues;
}
