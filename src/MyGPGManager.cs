/*
 * Wraps Google Play Games sign-in, leaderboards and achievements behind a singleton. init
 * registers connection and score listeners; requestLogin stores one pending action in cbLogin and
 * either runs it at once or starts a connection, after which OnPlayerConnected runs it. Score and
 * achievement reports are dropped without a signed-in player rather than triggering a login.
 * OnDestroy removes the listeners only from singletons that still exist.
 */
using UnityEngine;

public class MyGPGManager : MonoBehaviour
{
    const string LEADERBOARD_NAME = "leaderboard_galaxy_falcon";    // GPG socre board name

    public static MyGPGManager s;

    public System.Action cbLogin;

    public bool isLoggedIn { get { return (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED); } }
    /// <summary>
    /// Yields an empty string whenever the connection is not in the connected state.
    /// </summary>
    public string ID { get { return (isLoggedIn == true) ? Singletone<GooglePlayManager>.instance.player.playerId : string.Empty; } }

    public void Awake()
    {
        s = this;
    }

    public void init()
    {
        Singletone<GooglePlayConnection>.instance.addEventListener(GooglePlayConnection.PLAYER_CONNECTED, OnPlayerConnected);
        Singletone<GooglePlayConnection>.instance.addEventListener(GooglePlayConnection.PLAYER_DISCONNECTED, OnPlayerDisconnected);
        Singletone<GooglePlayManager>.instance.addEventListener(GooglePlayManager.ACHIEVEMENT_UPDATED, OnAchivmentUpdated);
        Singletone<GooglePlayManager>.instance.addEventListener(GooglePlayManager.SCORE_SUBMITED, OnScoreSubmited);

        // An existing connection is handled directly here; this path skips the analytics event and
        // the save done in OnPlayerConnected.
        if (isLoggedIn == true)
        {
            OnPlayerConnectedProcess();
        }
        
    }

    void Start()
    {
     
    }

    void Update()
    {

    }

    public void requestLogin(System.Action cbLogin, bool autoLogin = true)
    {
        // Overwrites any earlier pending action, so only the latest request runs once the
        // connection completes.
        this.cbLogin = cbLogin;

        if (isLoggedIn == true)
        {
            OnPlayerConnectedProcess();
        }
        else
        {
            if (autoLogin)
            {
                UIMsgBox.show(Strings.s.connecting, UIMsgBox.Type.ALERT, null, UIMsgBox.Layer._1, 0f, true);
                Singletone<GooglePlayConnection>.instance.connect();
            }
            else
            {
                // If the player picks Cancel, cbLogin stays stored and still runs on any later
                // connection.
                UIMsgBox.show(Strings.s.ALERT_NEED_LOGIN, UIMsgBox.Type.OK_CANCEL, delegate(UIMsgBox.BTN btn)
                {
                    if (btn == UIMsgBox.BTN.OK)
                    {
                        UIMsgBox.show(Strings.s.connecting, UIMsgBox.Type.ALERT, null, UIMsgBox.Layer._1, 0f, true);
                        Singletone<GooglePlayConnection>.instance.connect();
                    }
                }, UIMsgBox.Layer._1, 0f, true);
            }
        }
    }
    public void requestShowLeaderBoard(string LEADERBOARD_ID)
    {
        // autoLogin is true, so a signed-out player is connected without the confirmation prompt
        // before the board opens.
        requestLogin(() =>
        {
            Singletone<GooglePlayManager>.instance.showLeaderBoard(LEADERBOARD_ID);
        }, true);
    }

    public void requestShowAchievements()
    {
        requestLogin(() =>
        {
            Singletone<GooglePlayManager>.instance.showAchivmentsUI();
        }, true);
    }

    public void requestSendScore(string LEADERBOARD_ID, int score)
    {
        // Scores sent while signed out are discarded, not queued.
        if (isLoggedIn == true)
        {
            Singletone<GooglePlayManager>.instance.submitScore(LEADERBOARD_ID, score);
        }
    }

    /// <summary>
    /// Achievement unlocks follow the same rule: nothing is sent while signed out.
    /// </summary>
    public void requestUnlockAC(string achivement_id)
    {
        if (isLoggedIn == true)
        {
            Singletone<GooglePlayManager>.instance.reportAchievement(achivement_id);
        }
    }


    #region Listener

    void OnAchivmentsLoaded(CEvent e)
    {
        Singletone<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchivmentsLoaded);

        GooglePlayResult result = e.data as GooglePlayResult;

        if (result.isSuccess)
        {
            foreach (string aid in Singletone<GooglePlayManager>.instance.achievements.Keys)
            {
                GPAchievement ach = Singletone<GooglePlayManager>.instance.GetAchievementd(aid);

                Debug.Log(ach.id);
                Debug.Log(ach.name);
                Debug.Log(ach.description);
                Debug.Log(ach.type);
                Debug.Log(ach.state);
                Debug.Log(ach.currentSteps);
                Debug.Log(ach.totalSteps);
            }
        }
    }

    void OnAchivmentUpdated(CEvent e)
    {
        GooglePlayResult result = e.data as GooglePlayResult;
    }

    void OnLeaderBoardsLoaded(CEvent e)
    {
        Singletone<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.LEADERBOARDS_LOADED, OnLeaderBoardsLoaded);

        GooglePlayResult result = e.data as GooglePlayResult;
    }

    void OnScoreSubmited(CEvent e)
    {
        GooglePlayResult result = e.data as GooglePlayResult;
    }

    /// <summary>
    /// Closes any open message box, such as the connecting alert, and saves progress.
    /// </summary>
    void OnPlayerDisconnected()
    {
        UIMsgBox.closeWindow();
        SaveData.save();
    }


    void OnPlayerConnectedProcess()
    {
        UIMsgBox.closeWindow();

        if (cbLogin != null)
        {
            // Cleared after running so that a later reconnect does not repeat the same action.
            cbLogin();
            cbLogin = null;
        }
    }

    void OnPlayerConnected()
    {
        OnPlayerConnectedProcess();

        // Unlike init and the already-connected branch of requestLogin, this event-driven path
        // also logs to analytics and saves.
        MyFlurryManager.s.logEvent("Google login");

        SaveData.save();
    }

    #endregion



    void OnDestroy()
    {
        if (Singletone<GooglePlayConnection>.IsDestroyed == false)
        {
            Singletone<GooglePlayConnection>.instance.removeEventListener(GooglePlayConnection.PLAYER_CONNECTED, OnPlayerConnected);
            Singletone<GooglePlayConnection>.instance.removeEventListener(GooglePlayConnection.PLAYER_DISCONNECTED, OnPlayerDisconnected);
        }

        if (Singletone<GooglePlayManager>.IsDestroyed == false)
        {
            Singletone<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.ACHIEVEMENT_UPDATED, OnAchivmentUpdated);
            Singletone<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.SCORE_SUBMITED, OnScoreSubmited);
        }
    }
}
