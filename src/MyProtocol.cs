using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Client of the game server (login, scores, rankings, coupons). Each request posts its values to
/// serverURL + the command name over WWW and answers through a CB_Protocol callback with the reply's
/// result and its JSON text; a request that gets no reply answers a "fail network" result.
/// </summary>
public class MyProtocol : MonoBehaviour
{
	public delegate void CB_Protocol(return_Basic retBasic, string json);

	public static MyProtocol s;

	public static bool _bLogin = false;
	public static string account_id;
	public static long last_login_time;

	// 게임 서버 주소. 환경 변수 GAME_SERVER_URL 이 있으면 그 주소를 쓴다
	public string serverURL = "http://127.0.0.1:8480/";

	void Awake()
	{
		s = this;

		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if( !string.IsNullOrEmpty(url) )
			serverURL = url;
	}

	public void request_LOGIN(string login_id, string name, string platform, bool open_privacy, CB_Protocol cb)
	{
		WWWForm form = new WWWForm();
		form.AddField("login_id", login_id);
		form.AddField("name", name);
		form.AddField("platform", platform);
		form.AddField("open_privacy", open_privacy ? 1 : 0);

		StartCoroutine(send("login", form, delegate(return_Basic retBasic, string json)
		{
			_bLogin = (retBasic.result == EOK.OK.ToString());
			if( cb != null )
				cb(retBasic, json);
		}));
	}

	public void request_LOGOUT()
	{
		_bLogin = false;
		StartCoroutine(send("logout", new WWWForm(), null));
	}

	public void request_UPDATE_USER(string scoreField, int score, int ship, CB_Protocol cb)
	{
		WWWForm form = new WWWForm();
		form.AddField("field", scoreField);
		form.AddField("score", score);
		form.AddField("ship", ship);
		StartCoroutine(send("update_user", form, cb));
	}

	// 친구 목록(페이스북)의 login_id 들을 보내고 그 사용자들의 점수를 받는다
	public void request_GET_USERS(string scoreField, CB_Protocol cb)
	{
		WWWForm form = new WWWForm();
		form.AddField("field", scoreField);
		form.AddField("login_ids", string.Join(",", MyFBManager._infoFriends.Keys));
		StartCoroutine(send("get_users", form, cb));
	}

	public void request_GET_GLOBAL_RANK(string scoreField, CB_Protocol cb)
	{
		WWWForm form = new WWWForm();
		form.AddField("field", scoreField);
		StartCoroutine(send("get_global_rank", form, cb));
	}

	public void request_Coupon(string code, CB_Protocol cb)
	{
		WWWForm form = new WWWForm();
		form.AddField("code", code);
		StartCoroutine(send("coupon", form, cb));
	}

	IEnumerator send(string command, WWWForm form, CB_Protocol cb)
	{
		form.AddField("account_id", account_id == null ? string.Empty : account_id);

		WWW www = new WWW(serverURL + command, form);
		yield return www;

		return_Basic retBasic = null;
		if( www.error == null )
			retBasic = Strings.LoadJsonObjectFromString<return_Basic>(www.text);
		if( retBasic == null || retBasic.result == null )
		{
			retBasic = new return_Basic();
			retBasic.result = "fail network";
		}
		Debug.Log("MyProtocol " + command + ": " + retBasic.result + (www.error != null ? " (" + www.error + ")" : string.Empty));

		if( cb != null )
			cb(retBasic, www.text);
	}
}
