using UnityEngine;

/// <summary>
/// A Facebook user (the player or a friend) and their ranking row. login_id is the server's key:
/// "fb" followed by the Facebook id.
/// </summary>
public class UserInfo
{
	public const string LOGIN_PREFIX = "fb";

	public string login_id;
	public string social_id;
	public string account_id;
	public string name;
	public string link_photo;
	public Texture photo;
	public bool open_privacy = true;
	public int score = -1;	// -1: not on the server (the friend row offers an invite)
	public int rank;
	public int rankTxt;
	public int ship;
	public long date;
	public long last_login_time;

	public UserInfo(string social_id, string name)
	{
		this.social_id = social_id;
		this.name = name;
		updateURL();
	}

	// social_id 로 login_id 와 사진 주소를 만든다
	public void updateURL()
	{
		login_id = LOGIN_PREFIX + social_id;
		link_photo = "https://graph.facebook.com/" + social_id + "/picture?type=square";
	}
}
