// The game's modes.
public enum GameModes
{
	Campaign,
	Survival
}
