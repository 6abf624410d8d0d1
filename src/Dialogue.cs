/// <summary>
/// One line of client text; Category keeps a list of these.
/// </summary>
public class Dialogue
{
	public string m_text;
}
