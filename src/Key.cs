/// <summary>
/// Event IDs and key codes for KeyEvent, as ScreenGame.processKeyEvent reads them.
/// </summary>
public class Key
{
	public const int RELEASED = KeyEvent.KEY_RELEASED;
	public const int PRESSED = KeyEvent.KEY_PRESSED;
	public const int KEY_UP = KeyEvent.VK_UP;
	public const int KEY_DOWN = KeyEvent.VK_DOWN;
	public const int KEY_LEFT = KeyEvent.VK_LEFT;
	public const int KEY_RIGHT = KeyEvent.VK_RIGHT;

	public enum KeyCode
	{
		GAME_A = KeyEvent.VK_Z,
		GAME_B = KeyEvent.VK_X,
		GAME_C = KeyEvent.VK_C,
		GAME_D = KeyEvent.VK_N,
		GAME_E = KeyEvent.VK_L,
		GAME_G = KeyEvent.VK_S,
	}
}
