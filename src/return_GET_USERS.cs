/// <summary>
/// Adds the list of users to what return_Basic carries.
/// </summary>
public class return_GET_USERS : return_Basic
{
	public return_GET_USERS_users[] users;
}
