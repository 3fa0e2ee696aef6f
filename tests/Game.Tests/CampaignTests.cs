/*
 * Drives the campaign through the real scene by sending button messages and stepping frames, then
 * checks the game's statics: stage select, ship select, a stage run, the briefing's pay and save,
 * the tutorial, and two pooled effects. ToStageSelect and StartRun chain from a fresh boot to the
 * first enemy on screen, and RunUntil is the bounded wait they share. Each test starts with
 * Play.Boot or BootPastTutorial, which gives it a new save folder and reloads the scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The campaign: stage select, ship select, a stage run from its script, the briefing.</summary>
public class CampaignTests
{
	/// <summary>A player past the ship-select tutorial on the stage select, as after OnBtnCampaign.</summary>
	static void ToStageSelect(int stageUnlocks = 1)
	{
		Play.BootPastTutorial();
		// Set after boot, so it overrides what the fresh save loaded; the stage buttons read it
		// when the stage select opens.
		SaveData.stageUnlocks = stageUnlocks;
		// The menu object is passed as the argument, as the button itself would send it.
		UIManager.s.uiMainMenu.gameObject.SendMessage("OnBtnCampaign", UIManager.s.uiMainMenu.gameObject);
	}

	static UIButtonMessage Button(string name)
	{
		// First throws if no active object of that name carries a UIButtonMessage, so a locked or
		// hidden button fails the test here.
		return EngineLoop.AllGameObjects.Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<UIButtonMessage>()).First(b => b != null);
	}

	/// <summary>Picks the stage's button, then Start on the ship select, and runs until the first enemy is on screen.</summary>
	static void StartRun(string stageButton)
	{
		Button(stageButton).OnClick();
		Assert.IsType<ScreenSelect>(GameManager.s.nowScreen);
		UIManager.s.uiSelect._btnStart.OnClick();
		// Each wait has its own frame cap, so a screen that never comes fails the assert instead
		// of hanging.
		Assert.True(RunUntil(() => GameManager.s.nowScreen is ScreenGame, 100));
		Play.Frames(2);	// the stage loads on the game screen's second frame
		Assert.True(RunUntil(() => GameManager.s.enemyVector.Any(u => u.Y > 0), 300));
	}

	static bool RunUntil(Func<bool> done, int frames)
	{
		// The condition is checked before each frame, so one already true costs no frames; it runs
		// once more on return, so side effects in it run up to frames + 1 times.
		for(int i = 0; i < frames && !done(); i++) Play.Frames(1);
		return done();
	}

	[Fact]
	public void APickedStageRunsFromItsScriptUntilEndAndTheWinIsPaidAndSaved()
	{
		ToStageSelect();
		StartRun("Stage_1_0");	// NORMAL, stage 1
		// The button name maps to cur_stage as 7 × first + second, as this and the Stage_2_3 run
		// show: 1_0 gives 7, 2_3 gives 2 × 7 + 3 = 17.
		Assert.Equal(7, SaveData.cur_stage);
		int shotDown = 0;
		Assert.True(RunUntil(() => {
			// Counted on every check, so a downed enemy can be counted on several frames; the test
			// only needs the total above zero.
			shotDown += GameManager.s.enemyVector.Count(u => u.destroyed && u.HP <= 0);
			return GameManager.s.nowScreen is ScreenBriefing;
		}, 3000));
		Assert.True(shotDown > 0);
		Assert.True(UIManager.s.uiWin.gameObject.activeSelf);
		Assert.Equal("♦ 1", UIManager.s.uiWin._labelMoney.text);
		// The values are zeroed in memory and then reloaded, so the two asserts below prove the
		// win was written to the save file.
		SaveData.gems = 0;
		SaveData.stageHighScores[7] = 0;
		SaveData.load();
		Assert.Equal(1, SaveData.gems);
		Assert.Equal(1, SaveData.stageHighScores[7]);
	}

	[Fact]
	public void StageButtonsSetStageAndDifficultyAndEnemyHPScalesWithBoth()
	{
		ToStageSelect();
		Assert.Equal("OnBtnStage_0_0", Button("Stage_0_0").functionName);
		// With one unlock only the first stage of a difficulty opens; the others get the locked
		// handler, and the last difficulty has its own.
		Assert.Equal("OnBtnLocked", Button("Stage_0_1").functionName);
		Assert.Equal("OnBtnLockedHell", Button("Stage_4_0").functionName);
		// A locked stage keeps the player on the stage select.
		Button("Stage_0_1").OnClick();
		Assert.IsType<ScreenStage>(GameManager.s.nowScreen);

		ToStageSelect(7);
		Assert.Equal("OnBtnStage_4_6", Button("Stage_4_6").functionName);
		StartRun("Stage_2_3");
		Assert.Equal(17, SaveData.cur_stage);
		Assert.Equal(3, SaveData.getStage());
		Assert.Equal(MyGlobal.DIFFICULTY.HARD, SaveData.getDifficulty());
		// 4.stg opens with a tank, energy 60: int(1.2 * 60 * (0.9 * 1.11²)²) * (3 + 2) / 2
		Unit tank = GameManager.s.enemyVector[0];
		Assert.StartsWith("tank", tank.ID);
		// The formula in the comment above: 1.2 × 60 × 1.2296 ≈ 88.5, cut to 88, then 88 × 5 / 2 =
		// 220.
		Assert.Equal(220f, (float)tank.HP);
		Assert.Equal(220f, (float)tank.HP_MAX);
	}

	[Fact]
	public void HitsTakePowerAndKillAtZeroAndTheStrikersDeathFailsTheStage()
	{
		ToStageSelect();
		UIMsgBox.s.expireTicksDate = int.MaxValue;	// behind the expiry check: boxes close again
		StartRun("Stage_0_0");
		Assert.True(RunUntil(() => GameManager.s.allyBulletVector.Count > 0 && GameManager.s.enemyBulletVector.Count > 0, 300));
		Unit enemy = GameManager.s.enemyVector.First(u => u.Y > 0), shot = GameManager.s.allyBulletVector[0];
		// HP is set low so that two hits of the shot's power are enough to decide the kill.
		enemy.HP.Value = 20;
		shot.X = enemy.X;
		shot.Y = enemy.Y;
		shot.attack(enemy);
		// One hit takes exactly the shot's power and leaves the enemy alive.
		Assert.Equal(20 - shot.power, (float)enemy.HP);
		Assert.False(enemy.destroyed);
		shot.attack(enemy);
		Assert.Equal(0f, (float)enemy.HP);
		Assert.True(enemy.destroyed);

		UnitStriker striker = GameManager.s.striker;
		Unit fire = GameManager.s.enemyBulletVector[0];
		striker.X = fire.X;	// flown into the enemy's shot
		striker.Y = fire.Y;
		// One frame is enough for the collision to kill the striker.
		Play.Frames(1);
		Assert.True(striker.destroyed);
		Assert.Equal(0f, (float)striker.HP);
		Assert.True(RunUntil(() => GameManager.s.nowScreen is ScreenBriefing, 100));
		Assert.True(UIManager.s.uiFail.gameObject.activeSelf);
		Assert.False(UIManager.s.uiWin.gameObject.activeSelf);
		Assert.Equal("N/A", UIManager.s.uiFail._labelMoney.text);
		// A failed stage pays nothing and records no high score for stage 0.
		Assert.Equal(0, SaveData.gems + SaveData.money + SaveData.stageHighScores[0]);
		UIManager.s.uiFail.gameObject.SendMessage("OnBtnNext");
		Assert.IsType<ScreenStage>(GameManager.s.nowScreen);
	}

	[Fact]
	public void AClearPaysGemsFirstThenGoldThenNothing()
	{
		Play.BootPastTutorial();
		SaveData.cur_stage = 16;	// HARD, stage 3
		string[] paid = new string[3];
		for(int i = 0; i < 3; i++) {
			// Each new briefing pays again: first gems, then gold, then nothing.
			GameManager.s.setScreen(new ScreenBriefing(0f));
			paid[i] = UIManager.s.uiWin._labelMoney.text;
		}
		Assert.Equal(new[] { "♦ 2", "G 1,500", "N/A" }, paid);
		Assert.Equal(2, SaveData.gems);
		Assert.Equal(1500, SaveData.money);
		Assert.Equal(2, SaveData.stageHighScores[16]);

		SaveData.playCnt = 5;	// the rate prompt's count, which only endless runs raise, asks nothing here
		UIManager.s.uiWin.gameObject.SendMessage("OnBtnNext");
		// Next moves to the following stage and opens the ship select.
		Assert.IsType<ScreenSelect>(GameManager.s.nowScreen);
		Assert.Equal(17, SaveData.cur_stage);
		GameManager.s.setScreen(new ScreenBriefing(0f));
		UIManager.s.uiWin.gameObject.SendMessage("OnBtnQuit");
		Assert.IsType<ScreenStage>(GameManager.s.nowScreen);
	}

	[Fact]
	public void AStoppedSpriteEffectPlaysWhenAskedAndAPooledLightTakesItsNewRangeAndColour()
	{
		Play.BootPastTutorial();
		GameObject go = new GameObject("fx");
		go.SetActive(false);
		// The object starts inactive and auto start is off, so only PlayEffect can start it.
		Fx_Sprite fx = go.AddComponent<Fx_Sprite>();
		fx._bAutoStart = false;
		fx.PlayEffect();
		Play.Frames(1);
		Assert.True(fx.isPlaying());
		Assert.True(go.activeSelf);

		ExplodeLight.lightPool.Clear();
		// The pool is cleared first, so the light returned after the run is the only one in it.
		ExplodeLight.newExplode(Vector3.zero, 5, Color.red);
		Play.Frames(20);	// 15 steps, then back to the pool
		// Single fails unless exactly one light went back to the pool.
		Light light = ExplodeLight.lightPool.Single().GetComponent<Light>();
		ExplodeLight.newExplode(Vector3.zero, 9, Color.yellow);
		// The pooled light is reused, and the second call sets its range and colour.
		Assert.Equal(9f, light.range);
		Assert.Equal(Color.yellow, light.color);
	}

	/// <summary>The Player's tap on the tutorial's highlighted button, which closes the step.</summary>
	static void Tap(Component button)
	{
		Assert.True(UITutorial.s.gameObject.activeSelf);
		// Pressed the way the Player presses it, then ten frames for the step to close.
		Program.Press(button.GetComponent<UIButtonMessage>());
		Play.Frames(10);
	}

	static void Hold(string button, bool down)
	{
		Input.SetButton(button, down);
		// Two frames give the game time to read the held or released state.
		Play.Frames(2);
	}

	[Fact]
	public void ANewPlayerWalksTheTutorialFromTheFirstShipToTheBombAndThenGetsTips()
	{
		Play.Boot();
		UIMsgBox.s.expireTicksDate = int.MaxValue;	// behind the expiry check: boxes close again
		UIManager.s.uiMainMenu.gameObject.SendMessage("OnBtnCampaign", UIManager.s.uiMainMenu.gameObject);
		Button("Stage_0_0").OnClick();
		Play.Frames(10);
		UISelect ui = UIManager.s.uiSelect;
		Assert.Equal(0, SaveData.tutorial);
		Hold("Fire1", true);
		Hold("Fire1", false);
		// A press and release of Fire1 moves the tutorial from step 0 to step 1.
		Assert.Equal(1, SaveData.tutorial);
		Assert.False(SaveData.strikerInfos[0].isPurchased());
		Tap(ui._btnBuy);
		// The tutorial's buy confirm shows a price of "0" gold.
		Assert.Equal(string.Format(Strings.s.ALERT_CHECK_BUY, GameManager.s.striker.name, Strings.s.icon_gold, "0"), UIMsgBox.s._label.text);
		Tap(UIMsgBox.s._OK1);
		Assert.Equal(0, SaveData.strikerInfos[0].level);
		Tap(ui._btnUpgrade);
		Tap(UIMsgBox.s._OK1);
		Assert.Equal(1, SaveData.strikerInfos[0].level);
		Tap(ui._btnBuy);
		Tap(UIMsgBox.s._OK1);
		Assert.Equal(0, SaveData.strikerInfos[1].level);
		// Both tutorial purchases leave the gold at zero.
		Assert.Equal(0, SaveData.money);
		Tap(ui._selectButtons[0]);
		Tap(ui._btnStart);
		// Start moves the tutorial to step 6; the next overlay appears during the stage.
		Assert.Equal(6, SaveData.tutorial);
		Assert.True(RunUntil(() => UITutorial.s.gameObject.activeSelf, 600));
		Assert.Equal(6, SaveData.tutorial);
		Hold("Fire1", true);
		Hold("Fire1", false);
		Assert.True(RunUntil(() => UITutorial.s.gameObject.activeSelf, 600));
		Assert.Equal(7, SaveData.tutorial);
		Hold("Fire2", true);
		Hold("Fire2", false);
		// The bomb button (Fire2) ends the tutorial at step 8.
		Assert.Equal(8, SaveData.tutorial);
		Assert.True(RunUntil(() => GameManager.s.nowScreen is ScreenBriefing, 3000));
		UIManager.s.uiWin.gameObject.SendMessage("OnBtnNext");
		Play.Frames(250);
		// After the win the tutorial overlay stays shut, and a training tip opens in a message box
		// instead.
		Assert.False(UITutorial.s.gameObject.activeSelf);
		Assert.Equal(Strings.s.ALERT_TIP_TRAINING0, UIMsgBox.s._label.text);
	}
}
