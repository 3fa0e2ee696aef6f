/// <summary>
/// Result code of a game-server reply; its name is the reply's result string.
/// </summary>
public enum EOK
{
	OK,
}
