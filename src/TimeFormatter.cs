public static class TimeFormatter
{
	/// <summary>
	/// "m:ss", so 75 gives "1:15".
	/// </summary>
	public static string FormatTimeInSeconds(int a_Seconds)
	{
		return (a_Seconds / 60) + ":" + (a_Seconds % 60).ToString ("00");
	}
}
