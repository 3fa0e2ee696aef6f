/// <summary>
/// Global ranking reply; the first row is the asking player.
/// </summary>
public class return_GET_GLOBAL_RANK : return_Basic
{
	public return_GET_USERS_users[] users;
}
