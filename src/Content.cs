// The game's editions: the full and lite builds, and the demo.
public enum Content
{
	Full,
	Lite,
	Demo
}
