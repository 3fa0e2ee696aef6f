/*
 * Runs the game against a local game server to check Facebook sign-in, rankings, invites, coupons,
 * a partner-app reward, donations and cloud save. Each test gets a new instance, whose constructor
 * starts a server and whose Dispose signs out, stops it and clears the environment, so no sign-in
 * or server outlives a test. Tests drive the game through the same messages its buttons send,
 * advance it with Play.Frames, and read results from labels, SaveData and the message box. Other
 * and Post act as other devices, writing rows to the server over plain HTTP before the player
 * signs in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Facebook sign-in, the game server (rankings, score post, coupons), invites, donations, cloud save.</summary>
public class OnlineTests : IDisposable
{
	static readonly HttpClient http = new HttpClient();
	readonly int port;
	readonly string url;
	GameServer server;

	/// <summary>The stand-in server on a free loopback port, with a coupon and an expired one.</summary>
	public OnlineTests()
	{
		// Binding to port 0 lets the system pick a free port; the listener is stopped at once so
		// that GameServer can bind that same number.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		// A loopback address is required: WWW marks any other host as unresolvable and only
		// fetches loopback urls.
		url = "http://127.0.0.1:" + port + "/";
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
		// Later tests build a new GameServer on this same port, since the game keeps the url from
		// GAME_SERVER_URL.
		server = new GameServer(port, new[] { "gift=30", "old=5@2013-01-31", "com.example.morningkit=0" });
		server.Start();
	}

	public void Dispose()
	{
		MyFBManager.request_Logout();	// the sign-in outlives a scene, as an SDK session does
		server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		// Cleared so that isAppInstalled in a later test finds no app installed.
		Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", null);
	}

	static void Click(Component panel, string method)
	{
		panel.gameObject.SendMessage(method, panel.gameObject);	// as its UIButtonMessage sends it
	}

	/// <summary>
	/// Presses whichever OK button the box shows, _OK1 when it is active and _OK otherwise.
	/// </summary>
	static void Ok()
	{
		UIMsgBox b = UIMsgBox.s;
		(b._OK1.gameObject.activeInHierarchy ? b._OK1 : b._OK).OnClick();
	}

	static string Said { get { return UIMsgBox.s._label.text; } }

	/// <summary>Another player's device: a sign-in, then a score this month.</summary>
	void Other(string fbId, string name, int score)
	{
		// The server's login answer carries the account_id that update_user needs; score0 is the
		// field the ranking reads in these tests.
		string login = Post("login", "login_id", "fb" + fbId, "name", name, "platform", "0", "open_privacy", "1");
		string id = Strings.LoadJsonObjectFromString<return_LOGIN>(login).account_id;
		Post("update_user", "account_id", id, "field", "score0", "score", score.ToString(), "ship", "1");
	}

	/// <summary>
	/// kv holds name and value pairs, so it must have an even length or kv[i + 1] throws; a
	/// repeated name keeps its last value. The call blocks until the server answers.
	/// </summary>
	string Post(string command, params string[] kv)
	{
		var form = new Dictionary<string, string>();
		for(int i = 0; i < kv.Length; i += 2) form[kv[i]] = kv[i + 1];
		return http.PostAsync(url + command, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>A new player signs in to Facebook from the options panel of the main menu (profile: the stand-in's file).</summary>
	static void SignIn(string profile = null)
	{
		Play.BootPastTutorial();
		UIMsgBox.s.expireTicksDate = int.MaxValue;	// behind the expiry check, in this test only
		if(profile != null) File.WriteAllText(FB.ProfilePath, profile);
		Click(UIManager.s.uiMainMenu, "OnBtnOption");
		Click(UIManager.s.uiSetting, "OnBtnFacebookON");
		Play.Frames(40);	// 1 s before /me, then the friends and the server login
		Click(UIManager.s.uiSetting, "OnBtnClose");
	}

	static void Endless()
	{
		Click(UIManager.s.uiMainMenu, "OnBtnEndless");
		Play.Frames(10);
	}

	static string Row(UIFriendListItem r)
	{
		// Trim drops the trailing space of a row with no score, so an unranked friend reads "N/A
		// Friend Two".
		return (r._labelRank.text + " " + r._labelName.text + " " + r._labelScore.text).Trim();
	}

	static string[] Rows(UIGrid root)
	{
		// Rows are sorted by their object names, which gives the order the grid lays them out in,
		// not the order they were found.
		return root.GetComponentsInChildren<UIFriendListItem>().OrderBy(r => r.name).Select(Row).ToArray();
	}

	[Fact]
	public void SignedInTheRankingShowsServerRowsWithTiesAndARunsScoreRanksGlobally()
	{
		Other("100000000000002", "Friend One", 500);
		Other("7", "Stranger", 500);
		SignIn();
		Assert.True(MyProtocol._bLogin);
		Endless();
		UISocial ui = UISocial.s;
		// Friend Two has no server account, so that row shows N/A and no score, and it comes after
		// the ranked rows.
		Assert.Equal(new[] { "1 Friend One 500", "2 Player 0", "N/A Friend Two" }, Rows(ui._panelFriendsRoot));
		Assert.Equal("2 Player 0", Row(ui._listItemMeFriends));
		Assert.Equal(0, (int)SaveData.endlessHighScore);	// a friend's score is not the player's best
		Assert.True(SaveData.appFacebookLogin);
		Assert.Equal(2000, SaveData.money);	// the one-time sign-in reward
		Click(ui, "OnBtnAllRank");
		Play.Frames(10);
		// Equal scores share a rank and the next rank skips past them: two players on 500 are both
		// 1st, so the player on 0 is 3rd.
		Assert.Equal(new[] { "1 Friend One 500", "1 Stranger 500", "3 Player 0" }, Rows(ui._panelAllRoot));
		Assert.Equal("3 Player 0", Row(ui._listItemMeAll));

		SaveData.tutorial = 8;
		SaveData.money = 0;
		Click(UIManager.s.uiRanking, "OnBtnClose");
		Play.Frames(2);
		Click(UIManager.s.uiSelect, "OnBtnStartGame");
		Play.Frames(60);
		if(ScreenGame.bPause) Ok();	// the x2/x3 reward roll
		// Setting the run's score directly stands in for collecting 800 worth of stars before the
		// killing hit.
		SaveData.tmp_score.Value = 800;
		Play.Frames(2);
		GameManager.s.striker.HP.Value = 0;
		GameManager.s.striker.destroyed = true;
		Play.Frames(60);
		Assert.IsType<ScreenBriefing>(GameManager.s.nowScreen);
		int money = SaveData.money;
		Click(UIManager.s.uiEndless, "OnBtnQuit");
		Play.Frames(10);
		// Ending the run posts 800, which moves the player to 1st and leaves the two players on
		// 500 sharing 2nd.
		Assert.Equal(new[] { "1 Player 800", "2 Friend One 500", "2 Stranger 500" }, Rows(ui._panelAllRoot));
		Assert.Equal("1 Player 800", Row(ui._listItemMeAll));
		Assert.Equal(money, SaveData.money);
	}

	[Fact]
	public void InvitingAFriendCountsAndTheFifteenthInviteUnlocksShip3()
	{
		SignIn();
		Endless();
		UISocial ui = UISocial.s;
		Click(ui, "OnBtnInviteEvent");
		Assert.True(UIManager.s.uiInvitationEvent.gameObject.activeSelf);
		UIFriendListItem two = ui._panelFriendsRoot.GetComponentsInChildren<UIFriendListItem>().Single(r => r._info.name == "Friend Two");
		Assert.True(two._btnInvite.gameObject.activeSelf);
		Click(two, "OnBtnInvite");
		Assert.Equal(string.Format(Strings.s.invitation_event, 1, 15), ui._labelInviteEvent.text);
		// With 14 already counted, the next invite makes 15, which unlocks ship 3 (level 0 means
		// owned) and hides the event panel.
		SaveData.inviteCnt.Value = 14;
		Click(two, "OnBtnInvite");
		Assert.Equal(0, SaveData.strikerInfos[3].level);
		Assert.False(ui.panelInviteEvent.activeSelf);
		// Reloading from disk shows that the count was saved, not only held in memory.
		SaveData.load();
		Assert.Equal(15, (int)SaveData.inviteCnt);
		Click(ui, "OnBtnInviteEvent");
		Assert.Equal(string.Format(Strings.s.invitation_event_complete, 15, Strings.s.ship3), Said);
	}

	static UIShop Shop()
	{
		Play.Boot();
		Click(UIManager.s.uiMainMenu, "OnBtnInfo");
		Click(UIManager.s.uiInfo, "OnBtnStore");
		UIMsgBox.s.expireTicksDate = int.MaxValue;	// behind the expiry check, in this test only
		return UIManager.s.uiShop;
	}

	static void Submit(UIShop shop, string code)
	{
		shop.inputCode.text = code;
		shop.inputCode.OnInput("\n");
		Play.Frames(2);
	}

	[Fact]
	public void ACouponPaysItsGemsOnceAndTheSecondTimeSaysSo()
	{
		UIShop shop = Shop();
		// Both spellings redeem the same coupon, so the second one is refused as already used.
		Submit(shop, "GIFT");
		Assert.Equal(string.Format(Strings.s.reward_is_given, Strings.s.icon_gem + "30"), Said);
		Submit(shop, "gift");
		Assert.Equal(Strings.s.purchased_already, Said);
		SaveData.load();
		Assert.Equal(30, SaveData.gems);
	}

	/// <summary>Signed in, the player opens a partner app's store page from the shop, installs it and comes back.</summary>
	int InstallPartnerApp(string profile)
	{
		SignIn(profile);
		Click(UIManager.s.uiMainMenu, "OnBtnInfo");
		Click(UIManager.s.uiInfo, "OnBtnStore");
		UIShop shop = UIManager.s.uiShop;
		// The store page opens while the app is still missing; setting GAME_INSTALLED_APPS
		// afterwards stands for the player installing it outside the game.
		shop.btnApp[0].GetComponent<UIButtonMessage>().OnClick();
		Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", "com.example.mousekit,com.example.morningkit");
		int money = SaveData.money;
		// OnApplicationPause(false) is the game resuming, when the shop checks for installed apps;
		// the return value is the gold that check paid.
		shop.SendMessage("OnApplicationPause", false);
		Play.Frames(2);
		return SaveData.money - money;
	}

	[Fact]
	public void AnInstalledPartnerAppPaysOnceAnAccount()
	{
		Assert.Equal(1000, InstallPartnerApp(null));
		string paid = string.Format(Strings.s.reward_is_given, Strings.s.icon_gold + "1,000");
		Assert.Equal(paid, Said);
		Assert.True(UIManager.s.uiShop.btnApp[0].isPurchased());
		UIManager.s.uiShop.SendMessage("OnApplicationPause", false);
		Play.Frames(2);
		// The message box still shows the first reward text, so the second resume paid nothing and
		// opened nothing new.
		Assert.Equal(paid, Said);	// the next resume asks no more
		Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", null);
		MyFBManager.request_Logout();
		// A different Facebook account is paid again, so the reward is counted per account, not
		// per device.
		Assert.Equal(1000, InstallPartnerApp("{\"id\": \"100000000000009\", \"name\": \"Other\"}"));
	}

	[Fact]
	public void AnExpiredUnknownOrUnansweredCouponSaysWhyAndPaysNothing()
	{
		UIShop shop = Shop();
		Submit(shop, "old");
		Assert.Equal(Strings.s.expired_coupon, Said);
		Submit(shop, "nope");
		Assert.Equal(Strings.s.invalid_coupon, Said);
		// With no server to answer, a valid code is reported as invalid and no gems are given.
		server.Stop();
		Submit(shop, "gift");
		Assert.Equal(Strings.s.invalid_coupon, Said);
		Assert.Equal(0, SaveData.gems);
	}

	[Fact]
	public void ACancelledSignInOrAFailingServerShowsNoRankingAndPaysNoReward()
	{
		// An empty profile fails at Facebook, so the game server is never contacted.
		SignIn("{}");	// the stand-in's profile without an id: the player closed the dialog
		Assert.False(MyFBManager.isLoggedIn);
		Assert.False(MyProtocol._bLogin);

		server.Stop();
		SignIn();
		Assert.True(MyFBManager.isLoggedIn);
		Assert.False(MyProtocol._bLogin);	// no answer from the server
		Endless();
		Assert.False(UISocial.s._btnFriends.gameObject.activeSelf);

		server = new GameServer(port, new string[0]);
		server.Start();
		MyFBManager.request_Logout();
		SignIn();
		server.Stop();
		// The restarted server has no account for the player, so the ranking request fails even
		// though the game still holds a login.
		server = new GameServer(port, new string[0]);	// restarted: it no longer knows the player
		server.Start();
		Endless();
		Assert.Empty(Rows(UISocial.s._panelFriendsRoot));
		Assert.Equal(0, SaveData.money);
		// Because the server login failed, the one-time sign-in reward and the sign-in flag were
		// never set.
		Assert.False(SaveData.appFacebookLogin);
	}

	[Fact]
	public void ADonationListsItsDonorsWithNamesAndCachedPhotos()
	{
		Other("100000000000002", "Friend One", 0);
		SignIn();
		Endless();
		UserInfo one = MyFBManager._infoFriends["fb100000000000002"];
		one.photo = null;	// the ranking row's download is in the cache: the row reads it from there
		GameObject go = new GameObject("uiDonation");
		go.SetActive(false);
		// UIDonation is created through Scene's private Create on an inactive object, as the scene
		// would build it.
		var d = (UIDonation)typeof(Scene).GetMethod("Create", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { go, typeof(UIDonation) });
		Assert.True(d.show(new JSONObject("{\"msgs\":[{\"from_id\":\"" + one.account_id + "\"},{\"from_id\":\"none\"}]}"), null));
		Play.Frames(5);
		Assert.Equal("$200", d._label.text);
		UIDonationListItem[] rows = d._listRoot.GetComponentsInChildren<UIDonationListItem>();
		// The donor id "none" matches no friend, so its row shows an empty name.
		Assert.Equal(new[] { "Friend One", "" }, rows.Select(r => r._labelName.text ?? ""));
		Assert.StartsWith("file://", rows[0]._texturePhoto.mainTexture.name);
		// A list with no msgs object is refused, and show returns false.
		Assert.False(d.show(new JSONObject("[{\"to\":1}]"), null));
	}

	[Fact]
	public void TheCloudRestoresTheSavedStateAndTheNextBootSignsInToGooglePlay()
	{
		Play.Boot();
		UIMsgBox.s.expireTicksDate = int.MaxValue;	// behind the expiry check, in this test only
		Click(UIManager.s.uiMainMenu, "OnBtnInfo");
		Click(UIManager.s.uiInfo, "OnBtnRestore");
		UIRestore ui = UIManager.s.uiRestore;
		SaveData.money = 1234;
		SaveData.save();
		Click(ui, "OnBtnSave");
		Assert.Equal(Strings.s.state_saved, Said);
		SaveData.money = 5;
		SaveData.save();
		Click(ui, "OnBtnRestore");
		Assert.Equal(Strings.s.restore_state_warning, Said);
		// The first Ok confirms the warning, and the second closes the restored message.
		Ok();
		Ok();	// state restored
		Assert.Equal(1234, SaveData.money);
		Click(ui, "OnBtnBack");	// the info page saves, signed in
		Scene.Load();
		Play.Frames(5);
		Assert.True(MyGPGManager.s.isLoggedIn);
	}
}
