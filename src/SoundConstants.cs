/// <summary>
/// Names of the MasterAudio sound groups.
/// </summary>
public static class SoundConstants
{
	public const string SOUND_THEME = "Theme";
	public const string SOUND_MENUSELECT = "MenuSelect";
	public const string SOUND_MENUMOVE = "MenuMove";
	public const string SOUND_TICK = "Tick";
	public const string SOUND_SLAM = "Slam";
	public const string SOUND_COIN = "Coin";
	public const string SOUND_GAMEOVER = "GameOver";
}
