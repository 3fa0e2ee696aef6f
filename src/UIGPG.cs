/*
 * Small panel whose buttons ask the social leaderboard manager to show leaderboards or
 * achievements, plus a button that closes it.
 */
using UnityEngine;

public class UIGPG : UI 
{
	public override void open()
	{
		base.open();
	}
	
	public void OnBtnClose()
	{
		close();
	}

	public void OnBtnLeaderboard()
	{
		MySocialLeaderboardManager.s.showLeaderboard();
	}

	public void OnBtnAchievement()
	{
		MySocialLeaderboardManager.s.showAchievement();
	}
}
