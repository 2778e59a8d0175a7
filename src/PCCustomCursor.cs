// The game's own mouse cursor on computers, turned off while the system's purchase sheet is up.
public class PCCustomCursor
{
	public static bool CursorOn { get; private set; } = true;

	public static void TurnOffCursorStatic(bool immediate)
	{
		CursorOn = false;
	}

	public static void TurnOnCursorStatic(bool immediate)
	{
		CursorOn = true;
	}
}
