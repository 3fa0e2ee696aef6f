/// <summary>
/// One user row of a ranking reply. date is the month of the score, as text.
/// </summary>
public class return_GET_USERS_users
{
	public string login_id;
	public string account_id;
	public string account_name;
	public int account_score;
	public int ship;
	public string date;
	public int open_privacy;
	public int rank;
}
