/// <summary>
/// Stub whose getID always returns MOUSE_PRESSED, value 0.
/// </summary>
public class MouseEvent
{
	public const int MOUSE_PRESSED = 0;
	
	public int getID()
	{
		return MOUSE_PRESSED;
	}
}
