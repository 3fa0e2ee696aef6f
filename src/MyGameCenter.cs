/*
 * Wraps Unity's Social API for Game Center. login stores a callback and runs it at once if the
 * user is already authenticated. Otherwise it shows a blocking "connecting" box, either directly
 * or after an OK/Cancel prompt when autoLogin is false, and calls Authenticate.
 * HandleAuthenticated closes the box, and on success runs the pending callback, logs friends and
 * achievements, enables the completion banner and saves. ShowAchievements and ShowLeaderboard open
 * their UI inside a login callback, so sign-in always comes first.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class MyGameCenter : MonoBehaviour
{
	/// <summary>
	/// Pending action for after sign-in. OnHandleAuthenticatedProcess clears it after calling it,
	/// so it runs at most once.
	/// </summary>
	public System.Action cbLogin;
	public bool isLoggedIn
	{
		get
		{
			return UnityEngine.Social.localUser.authenticated;
		}
	}
	
	public static MyGameCenter s;
	
    void Awake ()
    {
		s = this;
    }

    /// <summary>
    /// Acts only when already authenticated: it closes the message box and runs any pending
    /// callback.
    /// </summary>
    public void init()
	{
		if (isLoggedIn)
		{
			OnHandleAuthenticatedProcess();
			return;
		}
	}

    public void login(System.Action cbLogin, bool autoLogin=true)
	{
		this.cbLogin = cbLogin;
		
		if (isLoggedIn)
		{
			OnHandleAuthenticatedProcess();
			return;
		}
			
		if (autoLogin)
		{
			UIMsgBox.show(Strings.s.connecting, UIMsgBox.BtnType.NONE, null , UIMsgBox.BtnBlock.BLOCK_ALL, 0, true);
			UnityEngine.Social.localUser.Authenticate(HandleAuthenticated);
		}
		else
		{
			// Cancel neither authenticates nor clears cbLogin; the stored callback is replaced by
			// the next login call.
			UIMsgBox.CB_Close cbMsgBox = delegate(UIMsgBox.BTN btn)
			{
				if (btn == UIMsgBox.BTN.OK)
				{
					UIMsgBox.show(Strings.s.connecting, UIMsgBox.BtnType.NONE, null , UIMsgBox.BtnBlock.BLOCK_ALL, 0, true);
					UnityEngine.Social.localUser.Authenticate(HandleAuthenticated);
				}
			};
			UIMsgBox.show(Strings.s.ALERT_NEED_LOGIN, UIMsgBox.BtnType.OK_CANCEL, cbMsgBox , UIMsgBox.BtnBlock.BLOCK_ALL, 0, true);
		}
	}

	void HandleAuthenticated(bool success)
	{
		Debug.Log("*** HandleAuthenticated: success = " + success);
		// The connecting box closes on both outcomes. On failure cbLogin stays stored and is not
		// run.
		UIMsgBox.closeWindow();
		if (success)
		{
			OnHandleAuthenticatedProcess();
			
			MyFlurryManager.s.logEvent("Game Center login");

			// request friends and achievements
			Social.localUser.LoadFriends(HandleFriendsLoaded);
			Social.LoadAchievements(HandleAchievementsLoaded);
			Social.LoadAchievementDescriptions(HandleAchievementDescriptionsLoaded);

			// enable the default GameCenter achievement completion banner at the top
			// of the screen.
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true); 
			
			// 로그인완료했을 때 저장하도록
			SaveData.save();
		}
	}
	
	void OnHandleAuthenticatedProcess()
	{
		UIMsgBox.closeWindow();
		if (cbLogin != null)
		{
			cbLogin();
			cbLogin = null;
		}
	}

	void HandleFriendsLoaded(bool success)
	{
		Debug.Log("*** HandleFriendsLoaded: success = " + success);
		foreach (UnityEngine.SocialPlatforms.IUserProfile friend in Social.localUser.friends)
		{
			Debug.Log("*   friend = " + friend);
		}
	}
	
	void HandleAchievementsLoaded(UnityEngine.SocialPlatforms.IAchievement[] achievements)
	{
		Debug.Log("*** HandleAchievementsLoaded");
		foreach (UnityEngine.SocialPlatforms.IAchievement achievement in achievements)
		{
			Debug.Log("*   achievement = " + achievement);
		}
	}
	
	void HandleAchievementDescriptionsLoaded(UnityEngine.SocialPlatforms.IAchievementDescription[] achievementDescriptions)
	{
		Debug.Log("*** HandleAchievementDescriptionsLoaded");
		foreach (UnityEngine.SocialPlatforms.IAchievementDescription achievementDescription in achievementDescriptions)
		{
			Debug.Log("*   achievementDescription = " + achievementDescription);
		}
	}

	
	//-----------------------------------------------------
	//업적달성처리
	//-----------------------------------------------------
	public void ReportProgress(string achievementId)
	{
		UnityEngine.Debug.LogError(achievementId);
		// Reports 100 percent, so each call fully unlocks the achievement rather than adding
		// partial progress.
		UnityEngine.Social.ReportProgress(achievementId, 100.0, HandleProgressReported);
	}
	
	void HandleProgressReported(bool success)
	{
		Debug.Log("*** HandleProgressReported: success = " + success);
	}
	
	public void ShowAchievements()
	{
		login(()=>
		{
			UnityEngine.Social.ShowAchievementsUI();
		});
	}
	
	//-----------------------------------------------------
	/// 리더보드 처리
	//-----------------------------------------------------
	public void ReportScore(string leaderboardId, long score)
	{
		// The Social API takes the score before the leaderboard id, the reverse of this method's
		// parameter order.
		UnityEngine.Social.ReportScore(score, leaderboardId, HandleScoreReported);
	}

	public void HandleScoreReported(bool success)
	{
		Debug.Log("*** HandleScoreReported: success = " + success);
	}

	public void ShowLeaderboard()
	{
		login(()=>
		{
			UnityEngine.Social.ShowLeaderboardUI();
		});
	}
}
