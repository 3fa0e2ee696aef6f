/// <summary>
/// Every game-server reply: result is "OK" (EOK.OK) or a failure text.
/// </summary>
public class return_Basic
{
	public string result;
}
