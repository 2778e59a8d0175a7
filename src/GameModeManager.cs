// Knows the mode being played.
public class GameModeManager
{
	private static GameModes gameMode = GameModes.Campaign;

	public static GameModes GetGameMode()
	{
		return gameMode;
	}

	public static void SetGameMode(GameModes mode)
	{
		gameMode = mode;
	}
}
