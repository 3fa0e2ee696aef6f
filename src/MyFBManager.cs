/*
 * Drives the Facebook side of sign-in and keeps the player's and friends' profiles in static
 * fields shared by the whole game. Awake stores the instance and wires four static callbacks to
 * its listener methods, so it must run before any SDK result arrives. A successful login then runs
 * a chain: wait one second, fetch /me into my_info, fetch up to 300 friends into _infoFriends, log
 * in to the game server, and hand off to UISocial. Each request step shows a message box while the
 * main menu is hidden, and reports failure through its callback with false.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public class MyFBManager : MonoBehaviour
{
    public static MyFBManager s;
    private static bool _canUserUseFacebookComposer;

    public delegate void CompletionHandler(bool bSuccess);

    private static CompletionHandler _cb_request_Friends = null;
    private static CompletionHandler _cb_request_Login = null;
    private static CompletionHandler _cb_request_Logout = null;
    private static CompletionHandler _cb_request_GraphMe = null;

    public static UserInfo my_info = new UserInfo(string.Empty, string.Empty);
    public static Dictionary<string, UserInfo> _infoFriends = new Dictionary<string, UserInfo>();

    public static bool isLoggedIn { get { return FB.IsLoggedIn; } }

    private static bool isInit = false;

    /// <summary>
    /// Scans every value because the map is keyed by login_id, not account_id; returns the first
    /// match in enumeration order, or null when none matches.
    /// </summary>
    public static UserInfo findUserInfoByAccountID(string account_id)
    {
        foreach (UserInfo ui in _infoFriends.Values)
        {
            if (ui.account_id == account_id)
            {
                return ui;
            }
        }
        return null;
    }

    private void Awake()
    {
        s = this;
        _cb_request_Login = OnFBLogin;
        _cb_request_Logout = OnFBLogout;
        _cb_request_GraphMe = OnFBGraphMe;
        _cb_request_Friends = OnFBGetFriendList;
    }

    /// <summary>
    /// isInit is set only in OnInitComplete, once the SDK reports completion.
    /// </summary>
    public static void Init()
    {
        if (isInit == false)
        {
            FB.Init(OnInitComplete, OnHideUnity);
        }
    }

    private static void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

        isInit = true;
        // A session the SDK restores takes the same path as a fresh login, starting the /me and
        // friends chain.
        if (FB.IsLoggedIn == true)
        {
            _cb_request_Login(true);
        }
    }

    private static void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    public static void request_Login()
    {
        // An already logged-in player gets no callback here, so the chain is not restarted.
        if (isLoggedIn == true) { return; }

        if (!UIManager.s.uiMainMenu.gameObject.active)
        {
            UIMsgBox.show(Strings.s.connecting, UIMsgBox.Type.ALERT);
        }

		// Asks for email and publish_actions; the result comes back asynchronously through the
		// delegate below.
		FB.Login("email,publish_actions", delegate(FBResult result) 
        {
            #region Complete
            if (result.Error != null)
            {
                if (!UIManager.s.uiMainMenu.gameObject.active)
                {
                    UIMsgBox.show(result.Error, UIMsgBox.Type.ALERT);
                }
                
                if (_cb_request_Login != null) { _cb_request_Login(false); }
            }
            else
            {
                Debug.Log(result.Text);
                if (_cb_request_Login != null) { _cb_request_Login(true); }
            }
            #endregion
        });
	}


    public static void request_Logout()
    {
        // Progress is saved first, then the server logout runs, then the SDK logout.
        SaveData.save();
        _cb_request_Logout(true);
        FB.Logout();
    }

    public static void request_GraphMe()
    {
        SaveData.save();

        if (!UIManager.s.uiMainMenu.gameObject.active)
        {
            UIMsgBox.show(Strings.s.connecting, UIMsgBox.Type.ALERT);
        }

        DebugUtil.Log("Graph me");
        
		FB.API("/me", HttpMethod.GET, delegate(FBResult result)
        {
            #region Complete
            if (result.Error != null)
            {
                if (!UIManager.s.uiMainMenu.gameObject.active)
                {
                    UIMsgBox.show(result.Error, UIMsgBox.Type.ALERT);
                }

                if (_cb_request_GraphMe != null) { _cb_request_GraphMe(false); }
            }
            else
            {
                Debug.Log(result.Text);

                // Copies only id and name from the /me JSON into the shared my_info before
                // signalling success.
                Param_Me param = Strings.LoadJsonObjectFromString<Param_Me>(result.Text);
                my_info.social_id = param.id;
                my_info.name = param.name;
                my_info.updateURL();

                if (_cb_request_GraphMe != null) { _cb_request_GraphMe(true); }
            }
            #endregion
        }, null);
    }

    /// <summary>
    /// Every argument is optional; title becomes the link name and msg the caption, while the
    /// description, action and reference fields are sent empty.
    /// </summary>
    public static void request_Feed(string toId = "", string link = "", string title = "", string msg = "", string picture = "", string mediaSource ="", FacebookDelegate cbFunc = null)
    {
        FB.Feed(
            toId: toId, 
            link: link, 
            linkName: title, 
            linkCaption: msg, 
            linkDescription: string.Empty, 
            picture: picture,
            mediaSource: mediaSource,
            actionName: string.Empty, 
            actionLink: string.Empty, 
            reference: string.Empty, 
            properties: null,
            callback: cbFunc
            );
    }

    public static void request_Friends(int limit)
    {
        if (!UIManager.s.uiMainMenu.gameObject.active)
        {
            UIMsgBox.show(Strings.s.getting_friends_list, UIMsgBox.Type.ALERT);
        }

        // limit goes straight into the query string, so the 300 passed from OnFBGraphMe asks for
        // at most 300 friends.
        FB.API("/me/friends?limit=" + limit, HttpMethod.GET, delegate(FBResult result)
        {
            if (result.Error != null)
            {
                if (!UIManager.s.uiMainMenu.gameObject.active)
                {
                    UIMsgBox.show(result.Error, UIMsgBox.Type.ALERT);
                }

                if (_cb_request_Friends != null) { _cb_request_Friends(false); }
            }
            else
            {
                Debug.Log(result.Text);

                Param_Friends param = Strings.LoadJsonObjectFromString<Param_Friends>(result.Text);
                // Builds a fresh map and swaps it in only when it is complete, so an error leaves
                // the previous friend list untouched.
                Dictionary<string, UserInfo> infoFriends_new = new Dictionary<string, UserInfo>();

                // The player is stored first under its own login_id; Add throws if a friend's key
                // repeats one already present.
                infoFriends_new.Add(my_info.login_id, my_info);
                foreach (Param_Friends_data fri in param.data)
                {
                    UserInfo ui = new UserInfo(fri.id, fri.name);
                    infoFriends_new.Add(ui.login_id, ui);
                }

                _infoFriends = infoFriends_new;
                if (_cb_request_Friends != null) { _cb_request_Friends(true); }
            }
        }, null);
    }

    public static void request_Like()
    {
        Application.OpenURL("https://www.facebook.com/ExampleGamesPage");
    }



    #region Listener
    void OnFBLogin(bool bSuccess)
    {
        DebugUtil.Log("OnFBLogin: " + bSuccess);
        UIMsgBox.closeWindow();
        // The SDK's live state overrides the flag passed in, so both OnInitComplete's true and the
        // login delegate's result defer to FB.IsLoggedIn.
        bSuccess = FB.IsLoggedIn;
        if (bSuccess)
        {
            MyFlurryManager.s.logEvent("FB login");
            // Invoke finds the method by its string name, so renaming delayGraphMe silently stops
            // the chain; the one-second wait runs on this MonoBehaviour.
            Invoke("delayGraphMe", 1.0f);
        }
        else
        {
            // A cancelled or failed login gives the options panel's Facebook buttons back.
            UIManager.s.uiSetting._bntFaceboookON.isEnabled = true;
            UIManager.s.uiSetting._bntFaceboookOFF.isEnabled = false;
        }
    }

    void delayGraphMe()
    {
        MyFBManager.request_GraphMe();
    }

    void OnFBGraphMe(bool bSuccess)
    {
        UIMsgBox.closeWindow();
        if (bSuccess)
        {
            // On failure the chain stops here and no friends request is sent.
            MyFBManager.request_Friends(300);
        }
    }

    void OnFBLogout(bool bSuccess)
    {
        MyProtocol.s.request_LOGOUT();
    }

    void OnFBGetFriendList(bool bSuccess)
    {
        UIMsgBox.closeWindow();

        // The server login runs whatever bSuccess says, using the login_id and name gathered so
        // far; only an OK result updates the account data.
        MyProtocol.s.request_LOGIN(MyFBManager.my_info.login_id, MyFBManager.my_info.name, "0", SaveData.bOpenPrivacy, (return_Basic retBasic, string json) =>
        {
            if (retBasic.result == EOK.OK.ToString())
            {
                return_LOGIN ret = Strings.LoadJsonObjectFromString<return_LOGIN>(json);
                // The server's account_id and last login time go into both MyProtocol and my_info,
                // so findUserInfoByAccountID can then locate the player.
                MyProtocol.account_id = MyFBManager.my_info.account_id = ret.account_id;
                MyProtocol.last_login_time = MyFBManager.my_info.last_login_time = ret.last_login_time;

                UISocial.OnFBGetFriendList(true);
            }
        });
    }
    #endregion
}
