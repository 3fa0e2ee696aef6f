/*
 * Routes leaderboard and achievement requests to one backend. When MyGlobal.s.useNaverAPI is set,
 * every method returns without doing anything and isLoggedIn is false. Otherwise bUseGPG selects
 * MyGPGManager, and when it is false, MyGameCenter. Awake sets bUseGPG to true, so the shown calls
 * go to MyGPGManager.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

public class MySocialLeaderboardManager : MonoBehaviour {
	
	public bool isLoggedIn
	{
		get 
		{
			if(MyGlobal.s.useNaverAPI)
			{
				return false;
			}else if (bUseGPG) 
			{
				return MyGPGManager.s.isLoggedIn;
			}else{
				return MyGameCenter.s.isLoggedIn;
			}
		}
	}
		
	public static MySocialLeaderboardManager s;
	private bool bUseGPG;
	
	public const string LEADERBOARD_ID = "leaderboard_galaxy_falcon";
	/// <summary>
	/// Achievement id strings in a fixed order, so a caller can pick one by index and pass it to
	/// unlockAchievement.
	/// </summary>
	public static string[] AC_TYPE = {
		"achievement_green_wraith",
		"achievement_sexy_bomb",
		"achievement_ice_age",
		"achievement_glory_wing",
		"achievement_destroyer",
		"achievement_phoenix",
		"achievement_normal_master",
		"achievement_hard_master",
		"achievement_crazy_master",
		"achievement_hell_master",
		"achievement_green_wraith_master",
		"achievement_sexy_bomb_master",
		"achievement_ice_age_master",
		"achievement_glory_wing_master",
		"achievement_destroyer_master",
		"achievement_phoenix_master"};
	
	
	void Awake()
	{
		s = this;
		bUseGPG = true;
	}
	
	/// <summary>
	/// Only the selected backend is initialised; with useNaverAPI neither is.
	/// </summary>
	public void init()
	{
		if(MyGlobal.s.useNaverAPI)
		{
			return;
		}else if( bUseGPG )
		{
			MyGPGManager.s.init();	
		}else{
			MyGameCenter.s.init();				
		}
	}
	
	public void login( System.Action cbLogin, bool autoLogin=true )
	{		
		if(MyGlobal.s.useNaverAPI)
		{
			return;
		}else if( bUseGPG )
		{
			MyGPGManager.s.requestLogin( cbLogin, autoLogin );	
		}else{
			MyGameCenter.s.login( cbLogin, autoLogin );				
		}
		
	}
	
	public void showLeaderboard()
	{
		if(MyGlobal.s.useNaverAPI)
		{
			return;
		}else if( bUseGPG )
		{
			MyGPGManager.s.requestShowLeaderBoard( LEADERBOARD_ID );	
		}else{
			MyGameCenter.s.ShowLeaderboard( );				
		}
	}
	
	public void showAchievement()
	{
		if(MyGlobal.s.useNaverAPI)
		{
			return;
		}else if( bUseGPG )
		{
			MyGPGManager.s.requestShowAchievements( );	
		}else{
			MyGameCenter.s.ShowAchievements( );				
		}
	}
	
	public void reportScore( string id, int score )
	{
		if(MyGlobal.s.useNaverAPI)
		{
			return;
		}else if( bUseGPG )
		{
			MyGPGManager.s.requestSendScore(id, score);	
		}else{
			// The int score widens implicitly to the long that MyGameCenter.ReportScore takes.
			MyGameCenter.s.ReportScore(id, score);				
		}
	}
	
	//업적 unlock요청
	public void unlockAchievement(string id)
	{
		if(MyGlobal.s.useNaverAPI)
		{
			return;
		}else if( bUseGPG )
		{
			MyGPGManager.s.requestUnlockAC( id);
		}else{
			MyGameCenter.s.ReportProgress(id);
		}
	}
}
