using UnityEngine;

/// <summary>
/// Client of the game server (login, scores, rankings, coupons). Each request answers through a
/// CB_Protocol callback with the reply's result and its JSON text.
/// </summary>
public class MyProtocol : MonoBehaviour
{
	public delegate void CB_Protocol(return_Basic retBasic, string json);

	public static MyProtocol s;

	public static bool _bLogin = false;
	public static string account_id;
	public static long last_login_time;

	void Awake()
	{
		s = this;
	}

	public void request_LOGIN(string login_id, string name, string platform, bool open_privacy, CB_Protocol cb)
	{
	}

	public void request_LOGOUT()
	{
	}

	public void request_UPDATE_USER(string scoreField, int score, int ship, CB_Protocol cb)
	{
	}

	public void request_GET_USERS(string scoreField, CB_Protocol cb)
	{
	}

	public void request_GET_GLOBAL_RANK(string scoreField, CB_Protocol cb)
	{
	}

	public void request_Coupon(string code, CB_Protocol cb)
	{
	}
}
