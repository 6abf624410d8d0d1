/// <summary>
/// A scene starts INGAME.
/// </summary>
public enum SceneState
{
	INGAME,
	PAUSE,
	SCORE,
	END,
	GAMEOVER
}
