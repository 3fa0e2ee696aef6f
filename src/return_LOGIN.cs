/// <summary>
/// Adds the account id and last login time to return_Basic.
/// </summary>
public class return_LOGIN : return_Basic
{
	public string account_id;
	public long last_login_time;
}
