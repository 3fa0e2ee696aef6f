using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Endless mode: the ranking screen, a run scoring stars, stage to stage, continue and briefing.</summary>
public class EndlessTests
{
	/// <summary>A button of the open panel sends its message, as the Player's click does.</summary>
	static void Click<T>(string method) where T : Component
	{
		GameObject go = EngineLoop.AllGameObjects.First(g => g.activeInHierarchy && g.GetComponent<T>() != null);
		go.SendMessage(method, go);
	}

	/// <summary>ScreenGame's x2/x3 reward roll.</summary>
	static readonly FieldInfo multiplier = typeof(ScreenGame).GetField("reward_multiplier", BindingFlags.NonPublic | BindingFlags.Static);

	/// <summary>A new player (tutorial done) presses Endless, closes the ranking and starts a run with ship 0.</summary>
	static void StartRun(int money, int gems, bool heartPlusAndLogin = false)
	{
		Play.BootPastTutorial();
		foreach(var pool in new[] { FxKillMark._fxList0, FxKillMark._fxList1, FxKillMark._fxList2 }) pool.Clear();	// stars of an earlier scene
		SaveData.heart_plus = heartPlusAndLogin;
		SaveData.money = money;
		SaveData.gems = gems;
		UIMsgBox.s.expireTicksDate = int.MaxValue;	// behind the expiry check, in this test only
		Click<UIMainMenu>("OnBtnEndless");
		Play.Frames(2);
		if(heartPlusAndLogin) Click<UIRanking>("OnBtnGooglePlus");
		Click<UIRanking>("OnBtnClose");
		Play.Frames(2);
		Click<UISelect>("OnBtnStartGame");
		Play.Frames(60);
		Assert.IsType<ScreenGame>(GameManager.s.nowScreen);
		if(ScreenGame.bPause) Click<UIMsgBox>("OnBtnOK");	// the x2/x3 reward roll
		Play.Frames(10);
	}

	/// <summary>The killing hit, as Unit.attack gives it, then the frames until the offer or the briefing.</summary>
	static void Die()
	{
		GameManager.s.striker.HP.Value = 0;
		GameManager.s.striker.destroyed = true;
		Play.Frames(60);
	}

	[Fact]
	public void AnEndlessRunScoresStarsAndItsBriefingPaysGoldAndKeepsTheHighScore()
	{
		StartRun(0, 0, heartPlusAndLogin: true);
		Assert.Equal(GameManager.ENDLESS_START_STAGE, (int)SaveData.tmp_cur_stage_endless);
		UnitStriker st = GameManager.s.striker;
		Assert.Equal(3, (int)st.HP);	// 2 in endless, +1 with heart_plus
		for(int i = 0; i < 1500 && (int)UIGame.s._score < 1; i++) {
			// fly under the lowest star still above the ship
			FxKillMark star = EngineLoop.AllGameObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<FxKillMark>())
				.Where(f => f != null && f.transform.position.y > st.unit2D.transform.position.y + 10).OrderBy(f => f.transform.position.y).FirstOrDefault();
			if(star != null) st.X = star.transform.position.x;
			Play.Frames(1);
		}
		int score = UIGame.s._score;
		Assert.True(score >= 1, "no star collected");
		Assert.Equal(string.Format("{0:n0}", score), UIGame.s._labelScore.text);

		Die();	// stars on their way to the goal still count
		Assert.IsType<ScreenBriefing>(GameManager.s.nowScreen);
		Assert.True(UIManager.s.uiEndless.gameObject.activeSelf);
		score = UIGame.s._score;
		Assert.Equal(string.Format("{0:n0}", score), UIManager.s.uiEndless._labelScore.text);
		Assert.Equal(score * (SecureInt)multiplier.GetValue(null), SaveData.money);
		Assert.Equal(score, (int)SaveData.endlessHighScore);
		Assert.Equal(score, Singletone<GooglePlayManager>.instance.scores.Values.Single());
		SaveData.load();
		Assert.Equal(score, (int)SaveData.endlessHighScore);
	}

	[Fact]
	public void ClearingAStageGoesToTheNextAndAfterStage34BackToTheStart()
	{
		StartRun(0, 0);
		SaveData.tmp_score.Value = 42;
		foreach(int stage in new[] { 34, 8 }) {
			SaveData.tmp_cur_stage_endless.Value = stage;
			ScreenGame before = ScreenGame._ref;
			GameManager.s.isComplete = true;
			Play.Frames(1);
			Click<UIMsgBox>("OnBtnOK");	// good job; then the unlock or warp message
			Play.Frames(20);
			Assert.NotSame(before, GameManager.s.nowScreen);
			Assert.IsType<ScreenGame>(GameManager.s.nowScreen);
			Assert.Equal(stage == 34 ? 8 : 9, (int)SaveData.tmp_cur_stage_endless);
		}
		Assert.Equal(7, SaveData.stageUnlocks);	// stage 34 is the 7th of its difficulty
		Assert.Equal(42, (int)SaveData.tmp_score);	// the score runs on across stages
	}

	[Fact]
	public void AContinueCostsGoldElseAGemAndIsOfferedOncePerStage()
	{
		StartRun(2500, 0);
		Die();
		Assert.True(UIMsgBox.isOpen());
		Click<UIMsgBox>("OnBtnOK");
		Play.Frames(2);
		Assert.Equal(1500, SaveData.money);
		Assert.False(GameManager.s.striker.destroyed);
		Assert.Equal(1, (int)GameManager.s.striker.HP);
		Die();
		Assert.IsType<ScreenBriefing>(GameManager.s.nowScreen);

		StartRun(999, 1);
		Die();
		Click<UIMsgBox>("OnBtnOK");
		Assert.Equal(999, SaveData.money);
		Assert.Equal(0, SaveData.gems);
	}

	[Fact]
	public void TheBriefingKeepsTheHighScoreUnlessBeaten()
	{
		StartRun(0, 0);
		multiplier.SetValue(null, new SecureInt(2));	// the roll came out x2
		SaveData.endlessHighScore.Value = 500;
		UIGame.s._score.Value = 700;
		GameManager.s.setScreen(new ScreenBriefing(0));
		Assert.Equal(700, (int)SaveData.endlessHighScore);
		Assert.Equal("700", UIManager.s.uiEndless._labelBest.text);
		UIGame.s._score.Value = 600;
		GameManager.s.setScreen(new ScreenBriefing(0));
		Assert.Equal(700, (int)SaveData.endlessHighScore);
		Assert.Equal(2600, SaveData.money);
	}

	[Fact]
	public void TheRankingCountsDownTheMonthWithoutLoginAndRestartsOnceWhenItEnds()
	{
		Play.Boot();
		Click<UIMainMenu>("OnBtnEndless");
		Play.Frames(3);
		IScreen ranking = GameManager.s.nowScreen;
		Play.Frames(3);
		Assert.Same(ranking, GameManager.s.nowScreen);
		Assert.Equal(DateTime.UtcNow.Month, MyGlobal.currentMonth);
		long left = MyGlobal.endlessEndTimeSec - MyGlobal.getCurrentTimeSec();
		Assert.InRange(left, 1, 31 * 86400);
		Assert.Equal(1, DateTimeOffset.FromUnixTimeSeconds(MyGlobal.endlessEndTimeSec).Day);
		Assert.Contains(left / 86400 + "d " + left / 3600 % 24 + "h", UIManager.s.uiRanking._labelTimeRemains.text);

		MyGlobal.endlessEndTimeSec = MyGlobal.getCurrentTimeSec() - 1;	// the month is over
		Play.Frames(1);
		Assert.NotSame(ranking, GameManager.s.nowScreen);
		ranking = GameManager.s.nowScreen;
		Play.Frames(3);
		Assert.IsType<ScreenRanking>(ranking);
		Assert.Same(ranking, GameManager.s.nowScreen);
		Assert.True(MyGlobal.endlessEndTimeSec > MyGlobal.getCurrentTimeSec());
	}
}
