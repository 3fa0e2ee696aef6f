/*
 * Runs a ranking screen with a friends tab and a global tab, plus an invitation event banner. A
 * tab button sets bShowFriends; updateRankingUI then shows that tab's grid and pinned "me" row,
 * and updateList asks the server for scores only while the cached score is below myLastScore.
 * Replies land in CB_GET_USERS or CB_GET_GLOBAL_RANK. A reply that arrives while the object is
 * inactive is parked in the tmp_ fields and replayed by the next updateList; otherwise it is
 * parsed, ranked and shown, and delayShowList finishes 0.1s later. Update watches the login flag
 * to show or hide the ranking controls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UISocial : UI
{
    /// <summary>
    /// Set in Awake; OnFBGetFriendList reaches the screen through it and checks it for null first.
    /// </summary>
    public static UISocial s;

    /// <summary>
    /// True shows the friends tab, false the global tab; updateRankingUI and updateList both branch
    /// on it.
    /// </summary>
    public bool bShowFriends = true;
    public GameObject _panelFriends;
    public UIDraggablePanel _panelFriendsDrag;
    public UIButton _btnFriends;
    public UIGrid _panelFriendsRoot;
    public UILabel _labelTimeRemains;
    public GameObject panelInviteEvent;
    public UILabel _labelInviteEvent;


    public UIButton _btnAll;
    public UIGrid _panelAllRoot;

    /// <summary>
    /// Local player's score from the last friends reply; -1 means not loaded yet. updateList
    /// refetches while it is below myLastScore, so -1 &lt; 0 fetches on first open, and a stored
    /// 120 stops refetching until myLastScore exceeds 120.
    /// </summary>
    public int myWeeklyScore = -1;
    /// <summary>
    /// Same role as myWeeklyScore, for the global tab.
    /// </summary>
    public int myGlobalScore = -1;
    public int myLastScore = 0;

    /// <summary>
    /// Template row cloned once per friend. _listItemAll is the template for global rows. Both
    /// templates are hidden again after each build.
    /// </summary>
    public UIFriendListItem _listItem;
    public UIFriendListItem _listItemAll;
    /// <summary>
    /// Pinned rows for the local player, one per tab, filled from the reply's own entry.
    /// </summary>
    public UIFriendListItem _listItemMeFriends;
    public UIFriendListItem _listItemMeAll;

    void Awake()
    {
        s = this;
    }

    /// <summary>
    /// Setting both cached scores back to -1 against a threshold of 0 makes the next updateList on
    /// either tab fetch again.
    /// </summary>
    public void resetRanking()
    {
        myWeeklyScore = -1;
        myGlobalScore = -1;
        myLastScore = 0;
    }

    /// <summary>
    /// The order is flag, then visibility, then scroll reset, then fetch, so the request runs for
    /// the tab that is now shown.
    /// </summary>
    void OnBtnFriendsRank()
    {
        bShowFriends = true;
        updateRankingUI();
        _panelFriendsDrag.ResetPosition();
        updateList();
    }

    void OnBtnAllRank()
    {
        bShowFriends = false;
        updateRankingUI();
        _panelFriendsDrag.ResetPosition();
        updateList();
    }

    void OnBtnInviteEvent()
    {
        // The goal of 15 matches the one in updateEventInfo.
        int inviteCnt = (int)SaveData.inviteCnt;

        if (inviteCnt < 15)
        {
            UIManager.s.uiInvitationEvent.open();
        }
        else
        {
            UIMsgBox.show(string.Format(Strings.s.invitation_event_complete, 15, Strings.s.ship3), UIMsgBox.BTNTYPE.OK, delegate(UIMsgBox.BTN btn)
            {
            }, UIMsgBox.BTNTYPE.CANCEL, 0f, true);
        }
    }


    void Update()
    {
        // Polled every frame. _btnFriends.active records which state is already applied, so each
        // branch runs once per login change instead of every frame.
        if (MyProtocol._bLogin)
        {
            if (_btnFriends.active == false)
            {
                _btnFriends.gameObject.SetActive(true);
                _btnAll.gameObject.SetActive( true );
                _panelFriends.SetActive(true);
                // Reapplies the tab split so only the current tab's grid and me-row appear after
                // the panel is switched on.
                updateRankingUI();
            }
        }
        else
        {
            if (_btnFriends.active == true)
            {
                _btnFriends.gameObject.SetActive(false);
                _btnAll.gameObject.SetActive(false);
                _panelFriends.SetActive(false);
                _listItemMeAll.gameObject.SetActive( false );
                _listItemMeFriends.gameObject.SetActive( false );
            }
        }

    }

    /// <summary>
    /// Ranking data is fetched only when logged in; the event banner is refreshed either way.
    /// </summary>
    public void init()
    {
        if (MyProtocol._bLogin)
        {
            updateRankingUI();
            updateList();

            MyGlobal.updateRankingPeriod();
        }

        updateEventInfo();
    }

    public void updateEventInfo()
    {
        /*-- Invtiation Event UI --*/
        int inviteGoal = 15;
        int inviteCnt = (int)SaveData.inviteCnt;

        // Once the goal is reached the banner is hidden; nothing here shows it again.
        if (inviteCnt >= inviteGoal)
        {
            panelInviteEvent.SetActive(false);
        }
        else
        {
            _labelInviteEvent.text = string.Format(Strings.s.invitation_event, inviteCnt, inviteGoal);
        }
    }

    /// <summary>
    /// The current tab's button is disabled and the other enabled, so only the other tab can be
    /// pressed.
    /// </summary>
    void updateRankingUI()
    {
        _btnFriends.isEnabled = !bShowFriends;
        _btnAll.isEnabled = bShowFriends;

        _panelFriendsRoot.gameObject.SetActive(bShowFriends);
        _panelAllRoot.gameObject.SetActive(!bShowFriends);
        _listItemMeAll.gameObject.SetActive(!bShowFriends);
        _listItemMeFriends.gameObject.SetActive(bShowFriends);
    }

    /// <summary>
    /// A non-null retBasic marks a reply received while inactive; updateList replays it instead of
    /// sending a new request.
    /// </summary>
    return_Basic tmp_retBasic_USERS = null;
    string tmp_json_USERS = null;

    return_Basic tmp_retBasic_GLOBAL_RANK = null;
    string tmp_json_GLOBAL_RANK = null;

    void updateList()
    {
        if (bShowFriends)
        {
            if (myWeeklyScore < myLastScore)
            {
                // Replays a parked reply; the callback clears the tmp_ fields, so it is replayed
                // once.
                if (tmp_retBasic_USERS != null)
                {
                    CB_GET_USERS(tmp_retBasic_USERS, tmp_json_USERS);
                }
                else
                {
                    // The grid stays hidden while the request is pending; CB_GET_USERS turns it
                    // back on.
                    _panelFriendsRoot.gameObject.SetActive(false);

                    // Friend rows are built once from MyFBManager._infoFriends; later replies
                    // update those same UserInfo objects and rows refresh by broadcast.
                    if (needToCreateFriendsList)
                    {
                        needToCreateFriendsList = false;

                        foreach (UserInfo user in MyFBManager._infoFriends.Values)
                        {
                            GameObject row = (GameObject)Instantiate(_listItem.gameObject);

                            UIFriendListItem li = row.GetComponent<UIFriendListItem>();

                            // Scale is saved before reparenting and restored after, because
                            // setting transform.parent keeps world scale and would change
                            // localScale.
                            Vector3 scale = li.transform.localScale;

                            li.init(user);

                            row.transform.parent = _panelFriendsRoot.transform;
                            li.transform.localScale = scale;
                        }
                    }

                    // The panel stays off until delayShowList turns it back on after the reply.
                    _panelFriendsRoot.gameObject.GetComponent<UIPanel>().enabled = false;

                    MyProtocol.s.request_GET_USERS("score0", CB_GET_USERS);
                }
            }
        }
        else
        {
            if (myGlobalScore < myLastScore)
            {
                if (tmp_retBasic_GLOBAL_RANK != null)
                {
                    CB_GET_GLOBAL_RANK(tmp_retBasic_GLOBAL_RANK, tmp_json_GLOBAL_RANK);
                }
                else
                {
                    _panelAllRoot.gameObject.GetComponent<UIPanel>().enabled = false;
                    MyProtocol.s.request_GET_GLOBAL_RANK("score0", CB_GET_GLOBAL_RANK);
                }
            }
        }
    }


    /// <summary>
    /// Refreshes only if the screen exists and is visible; otherwise the next tab press or init
    /// does the fetch.
    /// </summary>
    public static void OnFBGetFriendList(bool bSuccess)
    {
        if (bSuccess && UISocial.s != null && UISocial.s.gameObject.activeInHierarchy)
        {
            UISocial.s.updateList();
        }
    }


    /// <summary>
    /// Higher score first, ties ordered by name: (100,"b"),(100,"a"),(50,"c") sorts to a, b, c.
    /// </summary>
    public static int SortByScore(UserInfo a, UserInfo b)
    {
        if (a.score != b.score)
            return a.score > b.score ? -1 : 1;
        else
        {
            return string.Compare(a.name, b.name);
        }
    }

    bool needToCreateFriendsList = true;

    /// <summary>
    /// Reply handler for the friends request.
    /// </summary>
    private void CB_GET_USERS(return_Basic retBasic, string json)
    {
        // Hidden screen: the reply is stored, not applied, and is replayed by the next updateList.
        if (!this.gameObject.activeInHierarchy)
        {
            tmp_retBasic_USERS = retBasic;
            tmp_json_USERS = json;
        }
        else
        {
            tmp_retBasic_USERS = null;
            tmp_json_USERS = null;

            // Any other result leaves the screen unchanged here.
            if (retBasic.result == "OK")
            {
                // Button-less "connecting" box; delayShowList closes it.
                UIMsgBox.show(Strings.s.connecting, UIMsgBox.BTNTYPE.NONE, null, UIMsgBox.BTNTYPE.NONE, 0f, true);

                UserInfo myInfo = null;

                return_GET_USERS retval = Strings.LoadJsonObjectFromString<return_GET_USERS>(json);

                // A score counts only when the entry's date equals the current month value. For
                // example, month 5 with date 4 gives score 0.
                int month = MyGlobal.getCurrentMonth();

                foreach (return_GET_USERS_users entry in retval.users)
                {
                    string ID = entry.login_id;

                    // Reply entries whose id is not in the friends dictionary are ignored.
                    if (MyFBManager._infoFriends.ContainsKey(ID))
                    {
                        UserInfo info = MyFBManager._infoFriends[ID];
                        info.account_id = entry.account_id;
                        info.ship = entry.ship;
                        if (!string.IsNullOrEmpty(entry.date))
                        {
                            info.date = long.Parse(entry.date);
                        }
                        if (month == info.date)
                        {
                            info.score = entry.account_score;
                        }
                        else
                        {
                            info.score = 0;
                        }

                        if (ID == MyFBManager.my_info.login_id)
                        {
                            myInfo = info;
                        }                          
                    }

                }


                List<UserInfo> list = new List<UserInfo>();
                list.AddRange(MyFBManager._infoFriends.Values);
                list.Sort(SortByScore);



                // Tied scores share the first position of their run: scores 300,200,200,100 give
                // rank 1,2,3,4 and rankTxt 1,2,2,4.
                int rank = 1;
                int currentScore = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].rank = i + 1;
                    if (list[i].score != currentScore)
                    {
                        rank = list[i].rank;
                    }
                    list[i].rankTxt = rank;
                    currentScore = list[i].score;
                }

                _panelFriends.SetActive(true);
                // Activates every child, including the templates, so the next two lines hide them
                // again.
                _panelFriendsRoot.gameObject.SetActiveRecursively(true);
                _listItemAll.gameObject.SetActive(false);
                _listItem.gameObject.SetActive(false);

                // Each row refreshes itself from its UserInfo; rows without the method are
                // skipped.
                _panelFriendsRoot.BroadcastMessage("updateInfoWeekly", SendMessageOptions.DontRequireReceiver);

                updateRankingUI();

                if (myInfo != null)
                {
                    _listItemMeFriends._info = myInfo;
                    // Caching the score stops further fetches until myLastScore exceeds it.
                    myWeeklyScore = myInfo.score;
                    _listItemMeFriends.updateInfoWeekly(true);
                }

                Invoke("delayShowList", 0.1f);
            }
        }
    }

    /// <summary>
    /// Reply handler for the global request; it rebuilds the rows from scratch on each OK reply.
    /// </summary>
    private void CB_GET_GLOBAL_RANK(return_Basic retBasic, string json)
    {
        if (!this.gameObject.activeInHierarchy)
        {
            tmp_retBasic_GLOBAL_RANK = retBasic;
            tmp_json_GLOBAL_RANK = json;
        }
        else
        {
            tmp_retBasic_GLOBAL_RANK = null;
            tmp_json_GLOBAL_RANK = null;

            if (retBasic.result == "OK")
            {
                UIMsgBox.show(Strings.s.connecting, UIMsgBox.BTNTYPE.NONE, null, UIMsgBox.BTNTYPE.NONE, 0f, true);

                // Removes old rows but keeps the template. Destroy takes effect at frame end, so
                // GetChild indexes stay valid during the loop.
                int count = _panelAllRoot.transform.GetChildCount();

                int i;
                for (i = 0; i < count; i++)
                {
                    GameObject child = _panelAllRoot.transform.GetChild(i).gameObject;
                    if (child != _listItemAll.gameObject)
                    {
                        Destroy(child);
                    }
                }

                UserInfo myInfo = null;

                return_GET_GLOBAL_RANK retval = Strings.LoadJsonObjectFromString<return_GET_GLOBAL_RANK>(json);

                List<UserInfo> tempList = new List<UserInfo>();

                i = 0;


                int month = MyGlobal.getCurrentMonth();
                foreach (return_GET_USERS_users entry in retval.users)
                {
                    // Ids of two characters or fewer are skipped, yet i still advances. The first
                    // two characters are stripped, so "xy12345" becomes "12345".
                    if (!string.IsNullOrEmpty(entry.login_id) && entry.login_id.Length > 2)
                    {
                        string ID = entry.login_id.Substring(2, entry.login_id.Length - 2);
                        UserInfo user = new UserInfo(ID, entry.account_name);
                        user.account_id = entry.account_id;
                        user.ship = entry.ship;
                        if (!string.IsNullOrEmpty(entry.date))
                        {
                            user.date = long.Parse(entry.date);
                        }
                        if (month == user.date)
                        {
                            user.score = entry.account_score;
                        }
                        else
                        {
                            user.score = 0;
                        }

                        user.open_privacy = (entry.open_privacy != 0);
                        user.rank = entry.rank;

                        // The first entry of the reply is taken as the local player: it is pinned
                        // and not added to the grid.
                        if (i == 0)
                        {
                            myInfo = user;
                        }
                        else
                        {
                            tempList.Add(user);
                            GameObject row = (GameObject)Instantiate(_listItemAll.gameObject);

                            UIFriendListItem li = row.GetComponent<UIFriendListItem>();

                            Vector3 scale = li.transform.localScale;

                            li.init(user);

                            row.transform.parent = _panelAllRoot.transform;
                            li.transform.localScale = scale;
                        }
                    }
                    i++;
                }

                // Sorting only recomputes rank and rankTxt; the rows were added in reply order
                // above.
                tempList.Sort(SortByScore);


                int rank = 1;
                int currentScore = 0;
                for (i = 0; i < tempList.Count; i++)
                {
                    // Overwrites the server rank with the sorted position, using the same tie rule
                    // as the friends list.
                    tempList[i].rank = i + 1;
                    if (tempList[i].score != currentScore)
                    {
                        rank = tempList[i].rank;
                    }
                    tempList[i].rankTxt = rank;
                    currentScore = tempList[i].score;
                }

                _panelFriends.SetActive(true);
                _panelAllRoot.gameObject.SetActiveRecursively(true);
                _listItemAll.gameObject.SetActive(false);
                _listItem.gameObject.SetActive(false);

                _panelAllRoot.BroadcastMessage("updateInfoGlobal", SendMessageOptions.DontRequireReceiver);

                updateRankingUI();

                if (myInfo != null)
                {
                    // The pinned row keeps the server's rank with no tie adjustment.
                    myInfo.rankTxt = myInfo.rank;
                    _listItemMeAll._info = myInfo;
                    myGlobalScore = myInfo.score;
                    _listItemMeAll.updateInfoWeekly(true);
                }

                Invoke("delayShowList", 0.1f);
            }
        }
    }

    /// <summary>
    /// Turns both panels back on, lays out the grids, resets the scroll and closes the connecting
    /// box.
    /// </summary>
    void delayShowList()
    {
        updateRankingUI();

        _panelAllRoot.gameObject.GetComponent<UIPanel>().enabled = true;
        _panelAllRoot.Reposition();
        _panelFriendsRoot.gameObject.GetComponent<UIPanel>().enabled = true;
        _panelFriendsRoot.Reposition();
        _panelFriendsDrag.ResetPosition();

        UIMsgBox.closeWindow();

        /*-- Facebook Login Reward --*/
        if (!SaveData.appFacebookLogin)
        {
            SaveData.appFacebookLogin = true;
            SaveData.money += SaveData.REWARD_GOLD_FBLOGIN;
            SaveData.save();

            UIMsgBox.show(
                string.Format(Strings.s.reward_is_given,
                    Strings.s.icon_gold + SaveData.REWARD_GOLD_FBLOGIN.ToString("n0")),
                UIMsgBox.BTNTYPE.OK, delegate(UIMsgBox.BTN btn)
                    {
                    }, UIMsgBox.BTNTYPE.OK, 0f, true);

        }

    }

    /// <summary>
    /// Each time the screen is shown, the scroll returns to its start position.
    /// </summary>
    void OnEnable()
    {
        _panelFriendsDrag.ResetPosition();
    }
}
