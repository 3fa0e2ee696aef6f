/*
 * Runs one stage of the shooter: it loads a stage script, plays it frame by frame, updates and
 * draws every unit list, and handles death, continue and stage-clear flow. The constructor sets
 * the difficulty speed factor and the run counters, and OnStart starts the striker. paint is
 * called each frame and loads the script on its second call. After that it runs the nested Parsing
 * interpreters before it moves units. Parsing keeps a stack of line tokenizers over the lowercased
 * script and runs key:value lines that spawn units, wait on frames or enemy counts, and repeat
 * blocks. The static _ref points at the latest constructed screen, and every parser writes its
 * script state into that screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;

public class ScreenGame : IScreen
{
	/// <summary>
	/// When set, a parser waiting on an until: line resumes at once instead of waiting for the
	/// enemy count to drop; the constructor clears it.
	/// </summary>
	public static bool bCheatSpeed;

	/// <summary>
	/// Play time in seconds, summed from Time.fixedDeltaTime once per gameplay frame. It is static,
	/// so it carries across stages and is only reset when a new run starts outside select mode.
	/// finishStage and ScreenBriefing receive it.
	/// </summary>
	private static float _timeStart;

	/// <summary>
	/// Frames charged toward SaveData.TIME_BOMB_CHARGE; a manual bomb is allowed only when it
	/// equals that value exactly.
	/// </summary>
	public static int bombCnt;

	public bool _bSelectMode;

	public bool _bInitScore;

	/// <summary>
	/// Frame countdown after a stage ends; finishStage runs on the frame it drops from 1 to 0.
	/// </summary>
	private int cntFinishStage;

	private UIGameMenu _uiGameMenu;

	private UIGame _uiGame;

	/// <summary>
	/// Latest constructed screen; Parsing reads and writes its private fields through this.
	/// </summary>
	public static ScreenGame _ref;

	/// <summary>
	/// Held-direction flags set by processKeyEvent and applied to the striker once per unpaused
	/// frame in paint.
	/// </summary>
	private bool toUp;

	private bool toDown;

	private bool toLeft;

	private bool toRight;

	/// <summary>
	/// True while GAME_A is held and also forced true on every SP charging frame, so auto-fire of
	/// SP waits for a GAME_A release once charged.
	/// </summary>
	private bool zPressed;

	/// <summary>
	/// Set by the script's next: line or by OnSkipLevel; either one sends paint into the
	/// stage-finish path.
	/// </summary>
	private bool next;

	private int bg1pt;

	private int bg2pt;

	private int bgspeed;

	private bool star;

	public static bool bPause;

	internal bool bStageLoaded;

	/// <summary>
	/// Continues left on this screen; each offer consumes one, so a death can be continued at most
	/// once per stage.
	/// </summary>
	private int cntAllowContinue = 1;

	/// <summary>
	/// Frames left before the continue offer or briefing after the striker dies; 50 is loaded on
	/// the first dead frame.
	/// </summary>
	private int strikerdestroyed_delay;

	/// <summary>
	/// Stage number times 1.3 per difficulty step above EASY, filled by setStageBonus.
	/// </summary>
	public float stageBonus;

	public string title;

	/// <summary>
	/// Reward multiplier for an endless run: 1 by default, or 2 or 3 from the roll made after the
	/// first stage load of a new run.
	/// </summary>
	internal static SecureInt reward_multiplier = new SecureInt(1);

	/// <summary>
	/// Frames charged toward SaveData.TIME_SP_CHARGE; OnSP resets it to 0 only when the special
	/// fire succeeds.
	/// </summary>
	public static int spCount;

	private static UIMsgBox.CB_Close ep;

	/// <summary>
	/// Cache from enemy name to its lowercased definition text with comment lines dropped, filled
	/// by enemylist: lines and read by e: lines.
	/// </summary>
	private Dictionary<string, string> enemyTable = new Dictionary<string, string>();

	private MyColor bgColor = MyColor.black;

	private MyColor fgColor = MyColor.white;

	/// <summary>
	/// Scripts run once per gameplay frame; a Parsing removes itself once its stack is exhausted.
	/// </summary>
	private Vector<ScreenGame.Parsing> parsingVector = new Vector<ScreenGame.Parsing>();

	/// <summary>
	/// The script loads on the paint call that brings this to 0, which is the second call; the
	/// first call only opens the game UI.
	/// </summary>
	private int cntLoadStage = 2;

	public ScreenGame(bool bSelectMode, bool bInitScore)
	{
		ScreenGame.bPause = false;
		FxNumber.ClearAll();
		this.cntFinishStage = 0;
		ScreenGame.bCheatSpeed = false;
		this._bSelectMode = bSelectMode;
		ScreenGame._ref = this;
		GameManager.s.isComplete = false;
		GameManager.s.isFailed = false;
		// Each difficulty step multiplies the base 0.9 by 1.11: EASY 0.9, NORMAL 0.999, HARD about
		// 1.109, CRAZY about 1.231, HELL about 1.366. Script speed_add values are scaled by it.
		double factor = 1.11;
		switch (SaveData.getDifficulty())
		{
		case MyGlobal.DIFFICULTY.EASY:
			SaveData.speedUPFactor = 0.9;
			break;
		case MyGlobal.DIFFICULTY.NORMAL:
			SaveData.speedUPFactor = 0.9 * factor;
			break;
		case MyGlobal.DIFFICULTY.HARD:
			SaveData.speedUPFactor = 0.9 * factor * factor;
			break;
		case MyGlobal.DIFFICULTY.CRAZY:
			SaveData.speedUPFactor = 0.9 * factor * factor * factor;
			break;
		case MyGlobal.DIFFICULTY.HELL:
			SaveData.speedUPFactor = 0.9 * factor * factor * factor * factor;
			break;
		}
		// A fresh run resets the multiplier, the saved run state and both charge counters;
		// continuing into a later stage keeps them.
		if (bInitScore)
		{
			ScreenGame.reward_multiplier.Value = 1;
			SaveData.startGame();
			ScreenGame.spCount = (ScreenGame.bombCnt = 0);
		}
		this._bInitScore = bInitScore;
		if (!bSelectMode && bInitScore)
		{
			ScreenGame._timeStart = 0f;
		}
		this.setStageBonus();
	}

	/// <summary>
	/// Null input is ignored; otherwise a new interpreter joins the per-frame list.
	/// </summary>
	public void makeParsing(string str)
	{
		if (str != null)
		{
			this.parsingVector.addElement(new ScreenGame.Parsing(str));
		}
	}

	/// <summary>
	/// Held directions and the SP key flag are cleared so keys held on the previous screen do not
	/// carry over.
	/// </summary>
	public override void OnStart()
	{
		Background.bgScrollSpeedAddGoal = 0.3f;
		GameManager.s.striker.startGame(this._bInitScore);
		this.toUp = false;
		this.toDown = false;
		this.toLeft = false;
		this.toRight = false;
		this.zPressed = false;
	}

	public override void paint(Graphics g)
	{
		if (this.cntLoadStage > 0)
		{
			// Select mode never opens the game UI, so _uiGame stays null there and code that uses
			// it is guarded by !_bSelectMode.
			if (!this._bSelectMode && this._uiGame == null)
			{
				this._uiGame = UIManager.s.uiGame;
				this._uiGame.open();
				this._uiGame._screen = this;
			}
			this.cntLoadStage--;
			if (this.cntLoadStage == 0)
			{
				if (this._bSelectMode)
				{
					this.stageLoading(GameManager.s.theme_root + "0.stg");
					UIMsgBox.closeWindow();
				}
				else
				{
					UIMsgBox.show(Strings.s.loading, 1, null, 1, 0f, true);
					// Stages are stored one-based: saved stage index 0 loads theme_root + "1.stg".
					this.stageLoading(GameManager.s.theme_root + (SaveData.getStage() + 1) + ".stg");
					this._uiGame.setStageInfoText();
					UIMsgBox.closeWindow();
					// Only the first stage of a new endless run rolls a bonus. Range gives 0..999,
					// so 901..980 sets x2 (80 values) and 981..999 sets x3 (19 values). Play stays
					// paused until the message closes.
					if (this._bInitScore && MyGlobal.bRealEndlessMode)
					{
						int roll = UnityEngine.Random.Range(0, 1000);
						if (roll > 900)
						{
							roll = ((roll <= 980) ? 2 : 3);
							ScreenGame.reward_multiplier.Value = roll;
							ScreenGame.bPause = true;
							UIMsgBox.show(string.Format(Strings.s.reward_2times, roll), 2, delegate(UIMsgBox.BTN btn)
							{
								ScreenGame.bPause = false;
							}, 3, 0f, true);
						}
					}
				}
			}
		}
		// The loading and UI steps above still run while paused or under a tutorial, but
		// everything below them is skipped.
		GameManager.bGamePlaying = !this._bSelectMode;
		if (UITutorial.s.isOpen && !this._bSelectMode)
		{
			return;
		}
		if (ScreenGame.bPause)
		{
			return;
		}
		// Movement is applied here, after the pause check, so held keys have no effect while
		// paused.
		if (!GameManager.s.striker.destroyed)
		{
			if (this.toUp)
			{
				GameManager.s.striker.toUp();
			}
			if (this.toDown)
			{
				GameManager.s.striker.toDown();
			}
			if (this.toLeft)
			{
				GameManager.s.striker.toLeft();
			}
			if (this.toRight)
			{
				GameManager.s.striker.toRight();
			}
		}
		// berserkTime counts down one per frame, and its parity decides whether the striker acts
		// this frame.
		if (GameManager.s.striker.berserkTime > 0)
		{
			GameManager.s.striker.berserkTime--;
		}
		// This block stays frozen while any message box is open, so the delay does not tick during
		// the continue prompt.
		if (GameManager.s.striker.destroyed && !UIMsgBox.isOpen())
		{
			// First dead frame: save the charge end time in endless mode, start the 50-frame delay
			// and destroy the striker unit.
			if (this.strikerdestroyed_delay <= 0)
			{
				if (MyGlobal.bRealEndlessMode)
				{
					GameManager.s.striker.strikerInfo.setChargeEndTime();
					SaveData.save();
				}
				this.strikerdestroyed_delay = 50;
				GameManager.s.striker.destroy(-1);
			}
			else
			{
				this.strikerdestroyed_delay--;
				if (this.strikerdestroyed_delay <= 0)
				{
					// A continue is offered in cheat mode, or in endless mode with a continue left
					// and either 1000 money or a gem. Money is charged first and a gem only when
					// money is below 1000.
					if (MyGlobal.isCheatMode || (MyGlobal.bRealEndlessMode && this.cntAllowContinue > 0 && (SaveData.money >= 1000 || SaveData.gems > 0)))
					{
						this.cntAllowContinue--;
						string price = Strings.s.icon_gold + 1000.ToString("n0");
						if (SaveData.money < 1000)
						{
							price = Strings.s.icon_gem + "1";
						}
						UIMsgBox.show(string.Format(Strings.s.continue_game, price), 6, delegate(UIMsgBox.BTN btn)
						{
							if (btn == UIMsgBox.BTN.OK)
							{
								MyFlurryManager.s.logEvent("continue");
								if (!MyGlobal.isCheatMode)
								{
									if (SaveData.money < 1000)
									{
										SaveData.gems--;
									}
									else
									{
										SaveData.money -= 1000;
									}
									SaveData.save();
								}
								GameManager.s.isFailed = false;
								this.strikerdestroyed_delay = 0;
								// The destroyed striker is replaced by a clone in the strikers
								// table at the same idx, restarted with 1 HP. A full bomb charge
								// is granted and fired at once through the auto path, which uses
								// no bomb stock.
								GameManager.s.striker = GameManager.s.striker.clone();
								GameManager.s.strikers[GameManager.s.striker.strikerInfo.idx] = GameManager.s.striker;
								GameManager.s.striker.init();
								GameManager.s.striker.HP.Value = 1f;
								GameManager.s.striker.startGame(true);
								ScreenGame.bombCnt = (int)SaveData.TIME_BOMB_CHARGE;
								this.OnBomb(true);
							}
							else
							{
								GameManager.s.setScreen(new ScreenBriefing(ScreenGame._timeStart));
							}
						}, 1, 0f, true);
					}
					else
					{
						GameManager.s.setScreen(new ScreenBriefing(ScreenGame._timeStart));
						return;
					}
				}
			}
		}
		// While the stage is finishing, neither the scripts nor any units update.
		if (this.next || GameManager.s.isComplete)
		{
			if (this.cntFinishStage > 0)
			{
				this.cntFinishStage--;
				if (this.cntFinishStage == 0)
				{
					GameManager.s.finishStage(ScreenGame._timeStart);
				}
			}
			else
			{
				// The seventh stage (saved index 6) turns the background object on before
				// finishing.
				if (SaveData.getStage() + 1 == 7)
				{
					UIManager.s.uiBackground.SetActive(true);
				}
				if (MyGlobal.bRealEndlessMode)
				{
					if (!UIMsgBox.isOpen())
					{
						int stage = SaveData.getStage() + 1;
						string message = Strings.s.go_to_the_next_space;
						// Range(0, 3) gives 0, 1 or 2, which picks one of three good_job strings.
						int pick = UnityEngine.Random.Range(0, 3);
						message = Strings.getByName("good_job" + pick);
						UIMsgBox.show(message, 2, delegate(UIMsgBox.BTN btn)
						{
							// A stage becomes unlocked only when it is above the stored unlock
							// level; otherwise the player gets the warp message. In both cases
							// finishStage runs 7 frames later.
							stage = SaveData.getStage() + 1;
							if (stage > SaveData.stageUnlocks)
							{
								SaveData.stageUnlocks = stage;
								SaveData.save();
								UIMsgBox.show(string.Format(Strings.s.stage_unlocked, stage), 1, null, 1, 0f, true);
							}
							else
							{
								UIMsgBox.show(Strings.s.warp, 1, null, 3, 0f, true);
							}
							this.cntFinishStage = 7;
						}, 3, 0f, true);
					}
				}
				else
				{
					// Outside endless mode finishStage runs on the next frame; clearing the
					// seventh stage unlocks the achievement at index 5 plus the difficulty's enum
					// value.
					this.cntFinishStage = 1;
					MyGlobal.DIFFICULTY difficulty = SaveData.getDifficulty();
					bool lastStage = SaveData.getStage() + 1 == 7;
					if (lastStage)
					{
						MySocialLeaderboardManager.s.unlockAchievement(MySocialLeaderboardManager.AC_TYPE[5 + (int)difficulty]);
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < this.parsingVector.size(); i++)
			{
				this.parsingVector.elementAt(i).parse();
			}
			// Play time advances by the fixed step per frame processed, not by wall time, so
			// paused frames are not counted.
			ScreenGame._timeStart += Time.fixedDeltaTime;
			// GameManager.s.enemy ends as the nearest on-screen unit from both enemy lists, or
			// null if none is on screen or none is within 10000. An enemy offset by (3, 4) from
			// the striker has distance 5.
			GameManager.s.initDPS();
			GameManager.s.enemy = null;
			Unit unit = null;
			float nearest = 10000f;
			for (int j = 0; j < GameManager.s.enemyVector.size(); j++)
			{
				unit = GameManager.s.enemyVector.elementAt(j);
				if (!unit.isOutScreen())
				{
					float dist = (float)Math.Sqrt(Math.Pow(unit.X - GameManager.s.striker.X, 2.0) + Math.Pow(unit.Y - GameManager.s.striker.Y, 2.0));
					if (dist < nearest)
					{
						GameManager.s.enemy = unit;
						nearest = dist;
					}
				}
			}
			for (int k = 0; k < GameManager.s.enemyxVector.size(); k++)
			{
				unit = GameManager.s.enemyxVector.elementAt(k);
				if (!unit.isOutScreen())
				{
					float dist = (float)Math.Sqrt(Math.Pow(unit.X - GameManager.s.striker.X, 2.0) + Math.Pow(unit.Y - GameManager.s.striker.Y, 2.0));
					if (dist < nearest)
					{
						GameManager.s.enemy = unit;
						nearest = dist;
					}
				}
			}
			// Destroyed units in every list are cleared before any unit acts. Each pass runs from
			// the last index down, so an entry removed at i does not shift the ones still to be
			// checked.
			for (int i = GameManager.s.d1Vector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.d1Vector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			for (int i = GameManager.s.d2Vector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.d2Vector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			for (int i = GameManager.s.d3Vector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.d3Vector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			for (int i = GameManager.s.d6Vector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.d6Vector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			for (int i = GameManager.s.d7Vector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.d7Vector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			// Above the BERSERKTIME threshold every enemy bullet is destroyed each frame, whatever
			// its destroyed flag says; otherwise only the flagged ones are.
			if (GameManager.s.striker.berserkTime > (int)SaveData.BERSERKTIME)
			{
				GameManager.destroyAllUnits(GameManager.s.enemyBulletVector, false);
			}
			else
			{
				for (int i = GameManager.s.enemyBulletVector.size() - 1; i >= 0; i--)
				{
					Unit dead = GameManager.s.enemyBulletVector.elementAt(i);
					if (dead.destroyed)
					{
						dead.destroy(i);
					}
				}
			}
			for (int i = GameManager.s.enemyVector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.enemyVector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			for (int i = GameManager.s.enemyxVector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.enemyxVector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			for (int i = GameManager.s.d4Vector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.d4Vector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			for (int i = GameManager.s.allyVector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.allyVector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			for (int i = GameManager.s.allyBulletVector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.allyBulletVector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			for (int i = GameManager.s.d5Vector.size() - 1; i >= 0; i--)
			{
				Unit dead = GameManager.s.d5Vector.elementAt(i);
				if (dead.destroyed)
				{
					dead.destroy(i);
				}
			}
			// The lists then act in a fixed order, and that order sets the order of action and
			// drawing. d6 and enemyx units attack the striker, while d7 units, allies and ally
			// bullets attack enemies (ally bullets only enemyVector). Enemy bullets hit the
			// striker and allies last.
			Unit.GlobalZOrder = 0;
			for (int i = 0; i < GameManager.s.d1Vector.size(); i++)
			{
				unit = GameManager.s.d1Vector.elementAt(i);
				unit.action(g);
				unit.fire();
			}
			for (int i = 0; i < GameManager.s.d2Vector.size(); i++)
			{
				unit = GameManager.s.d2Vector.elementAt(i);
				unit.action(g);
				unit.fire();
			}
			for (int i = 0; i < GameManager.s.d3Vector.size(); i++)
			{
				unit = GameManager.s.d3Vector.elementAt(i);
				unit.action(g);
				unit.fire();
			}
			for (int i = 0; i < GameManager.s.d6Vector.size(); i++)
			{
				unit = GameManager.s.d6Vector.elementAt(i);
				unit.attack(GameManager.s.striker);
				unit.action(g);
			}
			for (int i = 0; i < GameManager.s.d7Vector.size(); i++)
			{
				unit = GameManager.s.d7Vector.elementAt(i);
				for (int j = 0; j < GameManager.s.enemyVector.size(); j++)
				{
					unit.attack(GameManager.s.enemyVector.elementAt(j));
				}
				for (int j = 0; j < GameManager.s.enemyxVector.size(); j++)
				{
					unit.attack(GameManager.s.enemyxVector.elementAt(j));
				}
				unit.action(g);
			}
			for (int i = 0; i < GameManager.s.enemyVector.size(); i++)
			{
				unit = GameManager.s.enemyVector.elementAt(i);
				unit.action(g);
				unit.fire();
			}
			for (int i = 0; i < GameManager.s.enemyxVector.size(); i++)
			{
				unit = GameManager.s.enemyxVector.elementAt(i);
				unit.attack(GameManager.s.striker);
				unit.action(g);
				unit.fire();
			}
			for (int i = 0; i < GameManager.s.d4Vector.size(); i++)
			{
				unit = GameManager.s.d4Vector.elementAt(i);
				unit.action(g);
				unit.fire();
			}
			for (int i = 0; i < GameManager.s.allyVector.size(); i++)
			{
				unit = GameManager.s.allyVector.elementAt(i);
				unit.action(g);
				for (int j = 0; j < GameManager.s.enemyVector.size(); j++)
				{
					unit.attack(GameManager.s.enemyVector.elementAt(j));
				}
				for (int j = 0; j < GameManager.s.enemyxVector.size(); j++)
				{
					unit.attack(GameManager.s.enemyxVector.elementAt(j));
				}
				unit.fire();
			}
			for (int i = 0; i < GameManager.s.allyBulletVector.size(); i++)
			{
				unit = GameManager.s.allyBulletVector.elementAt(i);
				unit.action(g);
				for (int j = 0; j < GameManager.s.enemyVector.size(); j++)
				{
					unit.attack(GameManager.s.enemyVector.elementAt(j));
				}
			}
			if (!GameManager.s.striker.destroyed)
			{
				// During berserk the counter drops each frame, so the striker acts only on even
				// values, which is every other frame.
				if (GameManager.s.striker.berserkTime % 2 == 0)
				{
					GameManager.s.striker.action(g);
				}
				if (!this._bSelectMode)
				{
					// When SP is fully charged it fires by itself on any frame where zPressed is
					// false. Since charging forces zPressed true, that needs a GAME_A release
					// after the charge completes.
					if (ScreenGame.spCount == (int)SaveData.TIME_SP_CHARGE && !this.zPressed)
					{
						this.OnSP();
					}
					if (ScreenGame.spCount < (int)SaveData.TIME_SP_CHARGE)
					{
						ScreenGame.spCount++;
						if (ScreenGame.spCount == (int)SaveData.TIME_SP_CHARGE)
						{
							if (SaveData.tutorial == 6)
							{
								UITutorial.s.open(6, Strings.s.tutorial_6, this._uiGame._buttonSP.gameObject, null, 0);
							}
							Sounds.s.playEffect(Sounds.s.RELOAD, 0);
							GameManager.s.striker._bShowLevelupFx = true;
						}
						this.zPressed = true;
					}
					GameManager.s.striker.fire();
					// The bomb charges only when bombs are enabled and at least one is in stock;
					// the tutorial and reload cue fire once, on the frame the charge completes.
					if (SaveData.bUseBomb && SaveData.bomb > 0 && ScreenGame.bombCnt < (int)SaveData.TIME_BOMB_CHARGE)
					{
						ScreenGame.bombCnt++;
						if (ScreenGame.bombCnt == (int)SaveData.TIME_BOMB_CHARGE)
						{
							if (SaveData.tutorial == 7)
							{
								UITutorial.s.open(7, Strings.s.tutorial_7, this._uiGame._buttonBomb.gameObject, null, 0);
							}
							Sounds.s.playEffect(Sounds.s.RELOAD, 0);
							GameManager.s.striker._bShowLevelupFx = true;
						}
					}
				}
			}
			for (int i = 0; i < GameManager.s.d5Vector.size(); i++)
			{
				unit = GameManager.s.d5Vector.elementAt(i);
				unit.action(g);
				unit.fire();
			}
			for (int i = 0; i < GameManager.s.enemyBulletVector.size(); i++)
			{
				unit = GameManager.s.enemyBulletVector.elementAt(i);
				unit.attack(GameManager.s.striker);
				for (int j = 0; j < GameManager.s.allyVector.size(); j++)
				{
					unit.attack(GameManager.s.allyVector.elementAt(j));
				}
				unit.action(g);
			}
		}
	}

	public override void processKeyEvent(KeyEvent e)
	{
		// For arrow keys, any event other than RELEASED (press or repeat) counts as held.
		switch (e.getKeyCode())
		{
		case Key.KEY_UP:
			if (e.getID() == Key.RELEASED)
			{
				this.toUp = false;
			}
			else
			{
				this.toUp = true;
			}
			break;
		case Key.KEY_DOWN:
			if (e.getID() == Key.RELEASED)
			{
				this.toDown = false;
			}
			else
			{
				this.toDown = true;
			}
			break;
		case Key.KEY_LEFT:
			if (e.getID() == Key.RELEASED)
			{
				this.toLeft = false;
			}
			else
			{
				this.toLeft = true;
			}
			break;
		case Key.KEY_RIGHT:
			if (e.getID() == Key.RELEASED)
			{
				this.toRight = false;
			}
			else
			{
				this.toRight = true;
			}
			break;
		default:
			switch (e.getKeyCode())
			{
			case (int)Key.KeyCode.GAME_A:
				if (e.getID() == Key.RELEASED)
				{
					this.zPressed = false;
				}
				else
				{
					this.zPressed = true;
				}
				break;
			case (int)Key.KeyCode.GAME_B:
				// GAME_B bombs on press only; cheat mode uses the auto path, which skips the
				// charge and stock checks and consumes no stock.
				if (e.getID() == Key.PRESSED)
				{
					if (MyGlobal.isCheatMode)
					{
						this.OnBomb(true);
					}
					else
					{
						this.OnBomb(false);
					}
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Loads one stage file, trimming each line, dropping lines that start with //, and lowercasing
	/// the whole text. bStageLoaded makes any later call a no-op apart from the garbage collection.
	/// </summary>
	private void stageLoading(string path)
	{
		Unit2D.garbageCollectUnits();
		if (this.bStageLoaded)
		{
			return;
		}
		this.bStageLoaded = true;
		StringBuffer stringBuffer = new StringBuffer();
		StreamReader reader = MyUtil.getReader(path);
		string line = string.Empty;
		while ((line = reader.ReadLine()) != null)
		{
			line = line.Trim();
			if (!line.StartsWith("//"))
			{
				stringBuffer.append(line + "\n");
			}
		}
		reader.Close();
		string script = stringBuffer.ToString().ToLower();
		// In play mode the whole script runs once with bPreLoading set, which loads unit files and
		// suppresses msg/end/next. The units it spawned are then removed, keeping strikers, before
		// the live copy starts from the top.
		if (!this._bSelectMode)
		{
			GameManager.bPreLoading = true;
			new ScreenGame.Parsing(script).parseAll();
			GameManager.removeAllUnitsWithoutStrikers();
			GameManager.bPreLoading = false;
		}
		this.makeParsing(script);
	}

	/// <summary>
	/// Closing the menu here also clears bPause, and the scroll speed goal set in OnStart goes back
	/// to 0.
	/// </summary>
	public override void OnStop()
	{
		UIManager.s.uiBackground.SetActive(false);
		this.closeMenu();
		if (this._uiGame != null)
		{
			this._uiGame.close();
			this._uiGame = null;
		}
		Background.bgScrollSpeedAddGoal = 0f;
	}

	private void showMenu()
	{
		// The menu opens only if none is open and this is the current screen, but the game pauses
		// in every case.
		if (this._uiGameMenu == null && GameManager.s.nowScreen == this)
		{
			this._uiGame.gameObject.SetActive(false);
			this._uiGameMenu = UIManager.s.uiGameMenu;
			this._uiGameMenu.open();
			this._uiGameMenu._screen = this;
		}
		ScreenGame.bPause = true;
	}

	private void closeMenu()
	{
		ScreenGame.bPause = false;
		if (this._uiGameMenu != null)
		{
			this._uiGame.gameObject.SetActive(true);
			this._uiGameMenu.close();
			this._uiGameMenu = null;
		}
	}

	public void OnResume()
	{
		this.closeMenu();
	}

	/// <summary>
	/// Unlike closeMenu, the game stays paused and the screenshot button is shown.
	/// </summary>
	public void OnScreenshot()
	{
		ScreenGame.bPause = true;
		if (this._uiGameMenu != null)
		{
			this._uiGame.gameObject.SetActive(true);
			this._uiGame._btnScreenShot.SetActive(true);
			this._uiGameMenu.close();
			this._uiGameMenu = null;
		}
	}

	public void OnSkipLevel()
	{
		this.next = true;
		this.closeMenu();
	}

	public void OnQuitGame()
	{
		if (MyGlobal.bRealEndlessMode)
		{
			GameManager.s.restartGame();
		}
		else
		{
			GameManager.s.gotoGameModeMain();
		}
	}

	public void OnUpgradeWeapon()
	{
		GameManager.s.striker.totalUpgrade();
	}

	/// <summary>
	/// bAuto skips every check and uses no stock. The manual path needs stock, a live striker and a
	/// charge exactly at TIME_BOMB_CHARGE, and it spends and saves one bomb.
	/// </summary>
	public void OnBomb(bool bAuto)
	{
		if (bAuto)
		{
			ScreenGame.bombCnt = 0;
			GameManager.s.striker.bombFire();
		}
		else if (SaveData.bomb > 0 && GameManager.s.striker != null && !GameManager.s.striker.destroyed && ScreenGame.bombCnt == (int)SaveData.TIME_BOMB_CHARGE)
		{
			ScreenGame.bombCnt = 0;
			GameManager.s.striker.bombFire();
			FxNumber.PlayEffect(Color.red, this._uiGame._labelBomb.transform.position, "-1", 0.07f, 2.5f, 0.1f, 0f);
			SaveData.bomb--;
			SaveData.save();
		}
	}

	/// <summary>
	/// The charge is kept when spfire returns false, so a failed attempt can be retried on a later
	/// frame.
	/// </summary>
	public void OnSP()
	{
		if (ScreenGame.spCount == (int)SaveData.TIME_SP_CHARGE && GameManager.s.striker.spfire())
		{
			ScreenGame.spCount = 0;
		}
	}

	public void OnMenu()
	{
		this.showMenu();
	}

	/// <summary>
	/// Base is the one-based stage number. For example, saved stage 2 on HARD gives 3 * 1.3 * 1.3 =
	/// 5.07, and title gets the difficulty's display string.
	/// </summary>
	private void setStageBonus()
	{
		this.stageBonus = (float)(SaveData.getStage() + 1);
		this.title = string.Empty;
		switch (SaveData.getDifficulty())
		{
		case MyGlobal.DIFFICULTY.EASY:
			this.stageBonus *= 1f;
			this.title = Strings.s.easy;
			break;
		case MyGlobal.DIFFICULTY.NORMAL:
			this.stageBonus = this.stageBonus * 1.3f;
			this.title = Strings.s.normal;
			break;
		case MyGlobal.DIFFICULTY.HARD:
			this.stageBonus = this.stageBonus * 1.3f * 1.3f;
			this.title = Strings.s.hard;
			break;
		case MyGlobal.DIFFICULTY.CRAZY:
			this.stageBonus = this.stageBonus * 1.3f * 1.3f * 1.3f;
			this.title = Strings.s.crazy;
			break;
		case MyGlobal.DIFFICULTY.HELL:
			this.stageBonus = this.stageBonus * 1.3f * 1.3f * 1.3f * 1.3f;
			this.title = Strings.s.hell;
			break;
		}
	}

	/// <summary>
	/// Interprets one stage or pattern script. Each line is key:value, and keys match by prefix, so
	/// longer keys that share a start with shorter ones ('end', 'enemylist', 'abs', 'alpha',
	/// 'arc_add', 'allylist') are tested before the bare 'e' and 'a' branches.
	/// </summary>
	public class Parsing
	{
		/// <summary>
		/// Frames to wait before parse reads more lines, set by prd:.
		/// </summary>
		private int period;

		private float speed_add;

		private float size_add;

		private float arc_add;

		private int hp_add;

		/// <summary>
		/// Route arrays handed to every unit spawned afterwards; rys values are already scaled by
		/// gameRectRatio.
		/// </summary>
		private int[] rts = new int[0];

		private int[][] rxs = new int[0][];

		private int[][] rys = new int[0][];

		/// <summary>
		/// Two tint slots, where a slot left by "false" stays null; the field is null when no valid
		/// color: line is active.
		/// </summary>
		private MyColor[] colors;

		private bool bAdditive;

		private bool bMultiply;

		/// <summary>
		/// While true, each spawned unit is chained: the previous unit's lower points at the new
		/// one and the new one's upper at the previous.
		/// </summary>
		private bool u_add;

		private Unit unit;

		private bool abs = true;

		private Dictionary<string, string> patternTable = new Dictionary<string, string>();

		/// <summary>
		/// Top entry is the tokenizer being read. Loops and run: push copies on top, and a finished
		/// tokenizer is dropped, which resumes the one below it.
		/// </summary>
		private JStack<StringTokenizer> stack = new JStack<StringTokenizer>();

		/// <summary>
		/// Offset added to the x and y of every e: and a: spawn, set by pt_add:.
		/// </summary>
		private Point initPt = new Point(0, 0);

		private bool rr = true;

		private int alpha = -1;

		private bool addDestroyList;

		private Vector<Unit> destroyListVector = new Vector<Unit>();

		/// <summary>
		/// Enemy count to wait for; -1 means not waiting.
		/// </summary>
		private int until = -1;

		private int life = -1;

		public Parsing(string str)
		{
			this.stack.push(new StringTokenizer(str, "\n"));
		}

		/// <summary>
		/// makePattern consumes the block from st before Add runs, so a duplicate name still skips
		/// its block but keeps the first definition, since the exception is swallowed.
		/// </summary>
		private void setPattern(StringTokenizer st, string name)
		{
			try
			{
				this.patternTable.Add(name, GameManager.s.makePattern(st));
			}
			catch (Exception)
			{
			}
		}

		private bool exePattern(string name)
		{
			string pattern = this.patternTable[name];
			if (pattern == null)
			{
				return false;
			}
			this.stack.push(new StringTokenizer(pattern, "\n"));
			return true;
		}

		/// <summary>
		/// Copies the following lines until the braces balance, consuming them from st. If the
		/// first line is not "{" the body is that single line. The repeat count is capped at 40,
		/// and loop:3 pushes three copies that run one after another.
		/// </summary>
		private void loop(StringTokenizer st, string time)
		{
			int count = Convert.ToInt32(time);
			StringBuffer stringBuffer = new StringBuffer();
			int depth = 0;
			while (st.hasMoreTokens())
			{
				string token = st.nextToken();
				if (token.Length > 0)
				{
					if (token.Equals("{"))
					{
						depth++;
					}
					else if (token.Equals("}"))
					{
						depth--;
					}
					stringBuffer.append(token.Trim() + "\n");
					if (depth == 0)
					{
						break;
					}
				}
			}
			string body = stringBuffer.ToString();
			count = Math.Min(count, 40);
			for (int i = 0; i < count; i++)
			{
				this.stack.push(new StringTokenizer(body, "\n"));
			}
		}

		/// <summary>
		/// Per frame: counts period down and reads more lines once it goes below 0. A parser with
		/// nothing left on its stack removes itself. While waiting on until, it resumes once the
		/// enemy count is at or below the limit.
		/// </summary>
		public void parse()
		{
			if (this.until < 0)
			{
				this.period--;
				if (this.period < 0 && !this.parseInfo())
				{
					ScreenGame._ref.parsingVector.removeElement(this);
				}
			}
			else if (ScreenGame.bCheatSpeed || GameManager.s.enemyVector.size() <= this.until)
			{
				this.until = -1;
			}
		}

		/// <summary>
		/// Reads lines with no frame delays until the stack is empty; used for preloading.
		/// </summary>
		public void parseAll()
		{
			while (this.parseInfo())
			{
			}
		}

		/// <summary>
		/// Pops the current tokenizer and reads lines from it until a line stops this frame (prd,
		/// until, loop, run, break, or an exception). Returns false only when the stack was empty.
		/// </summary>
		private bool parseInfo()
		{
			StringTokenizer tokenizer;
			if (!this.stack.empty())
			{
				tokenizer = this.stack.pop();
			}
			else
			{
				return false;
			}
			string line = string.Empty;
			string key = string.Empty;
			string arg = string.Empty;
			while (true)
			{
				// An exhausted tokenizer returns here without being pushed back, so the next call
				// continues with whatever lies beneath it.
				if (!tokenizer.hasMoreTokens())
				{
					return true;
				}
				// Push the tokenizer back unless it is already on top, so a stop mid-block resumes
				// at the next line.
				if (this.stack.empty())
				{
					this.stack.push(tokenizer);
				}
				else if (this.stack.lastElement() != tokenizer)
				{
					this.stack.push(tokenizer);
				}
				line = tokenizer.nextToken();
				int colon = line.IndexOf(":");
				if (colon != -1)
				{
					key = line.Substring(0, colon);
					arg = line.Substring(colon + 1);
				}
				else
				{
					continue;
				}
				try
				{
					if (key.StartsWith("prd"))
					{
						this.period = Convert.ToInt32(arg);
						break;
					}
					if (key.StartsWith("abs"))
					{
						if (arg.Equals("true"))
						{
							this.abs = true;
						}
						else
						{
							this.abs = false;
						}
					}
					else if (key.StartsWith("bgspeed"))
					{
						ScreenGame._ref.bgspeed = Convert.ToInt32(arg);
					}
					else if (key.StartsWith("berserk"))
					{
						GameManager.s.striker.berserkTime = Convert.ToInt32(arg);
					}
					else if (key.StartsWith("clear"))
					{
						GameManager.destroyAllUnits(GameManager.s.enemyBulletVector, false);
					}
					else if (key.StartsWith("star"))
					{
						if (arg.Equals("true"))
						{
							ScreenGame._ref.star = true;
						}
						else
						{
							ScreenGame._ref.star = false;
						}
					}
					else if (key.StartsWith("rr"))
					{
						if (arg.StartsWith("true"))
						{
							this.rr = true;
						}
						else
						{
							this.rr = false;
						}
					}
					else
					{
						if (key.StartsWith("rt"))
						{
							this.rts = StringUtil.getInts(arg, ",");
							continue;
						}
						if (key.StartsWith("rx"))
						{
							// Groups split on '/' and values on ','; "10,20/30,40" gives
							// {{10,20},{30,40}}.
							string[] groups = StringUtil.getStrings(arg, "/");
							this.rxs = new int[groups.Length][];
							for (int i = 0; i < this.rxs.Length; i++)
							{
								this.rxs[i] = StringUtil.getInts(groups[i], ",");
							}
							continue;
						}
						if (key.StartsWith("ry"))
						{
							string[] groups = StringUtil.getStrings(arg, "/");
							this.rys = new int[groups.Length][];
							for (int j = 0; j < this.rys.Length; j++)
							{
								int[] values = StringUtil.getInts(groups[j], ",");
								for (int k = 0; k < values.Length; k++)
								{
									// Y values scale with the play area ratio: with a ratio of
									// 1.5, 100 becomes 150.
									values[k] = (int)((float)values[k] * GameManager.gameRectRatio);
								}
								this.rys[j] = values;
							}
							continue;
						}
						if (key.StartsWith("enemylist"))
						{
							string[] names = StringUtil.getStrings(arg, ",");
							for (int i = 0; i < names.Length; i++)
							{
								try
								{
									// Each enemy file is read once per screen; a failure is logged
									// and pauses the editor, and the loop goes on with the other
									// names.
									if (!ScreenGame._ref.enemyTable.ContainsKey(names[i]))
									{
										StringBuffer stringBuffer = new StringBuffer();
										StreamReader reader = MyUtil.getReader(GameManager.s.root + "unit/enemy/" + names[i] + ".enemy");
										string fileLine = string.Empty;
										while ((fileLine = reader.ReadLine()) != null)
										{
											if (!fileLine.Trim().StartsWith("//"))
											{
												stringBuffer.append(fileLine.Trim() + "\n");
											}
										}
										reader.Close();
										ScreenGame._ref.enemyTable.Add(names[i], stringBuffer.ToString().ToLower());
									}
								}
								catch (Exception ex)
								{
									Debug.LogWarning(ex);
									Debug.Break();
								}
							}
							continue;
						}
						if (key.StartsWith("allylist"))
						{
							string[] names = StringUtil.getStrings(arg, ",");
							for (int i = 0; i < names.Length; i++)
							{
								try
								{
									if (!GameManager.s.allyTable.ContainsKey(names[i]))
									{
										StringBuffer stringBuffer = new StringBuffer();
										StreamReader reader = MyUtil.getReader(GameManager.s.root + "unit/ally/" + names[i] + ".ally");
										string fileLine = string.Empty;
										while ((fileLine = reader.ReadLine()) != null)
										{
											if (!fileLine.Trim().StartsWith("//"))
											{
												stringBuffer.append(fileLine.Trim() + "\n");
											}
										}
										reader.Close();
										GameManager.s.allyTable.Add(names[i], stringBuffer.ToString().ToLower());
									}
								}
								catch (Exception ex)
								{
									Debug.LogWarning(ex);
									Debug.Break();
								}
							}
							continue;
						}
						if (key.StartsWith("list"))
						{
							if (arg.Equals("start"))
							{
								this.addDestroyList = true;
							}
							else
							{
								this.addDestroyList = false;
							}
						}
						else if (key.StartsWith("destroy"))
						{
							if (arg.Equals("list"))
							{
								for (int i = 0; i < this.destroyListVector.size(); i++)
								{
									this.destroyListVector.elementAt(i).destroyed = true;
								}
								this.destroyListVector.removeAllElements();
							}
							else
							{
								// Group numbers pick lists: 0 enemyVector, 1 enemyx, 2 d1, 3 d2, 4
								// d3, 5 d4, 6 d5, 7 d6, 8 allies and d7; any other number is
								// ignored. The continue statements move on to the next group.
								int[] groups = StringUtil.getInts(arg, ",");
								for (int idx = 0; idx < groups.Length; idx++)
								{
									int group = groups[idx];
									switch (group)
									{
									case 0:
										for (int i = 0; i < GameManager.s.enemyVector.size(); i++)
										{
											GameManager.s.enemyVector.elementAt(i).destroyIfEnemy();
										}
										continue;
									case 1:
										for (int i = 0; i < GameManager.s.enemyxVector.size(); i++)
										{
											GameManager.s.enemyxVector.elementAt(i).destroyIfEnemy();
										}
										continue;
									case 2:
										for (int i = 0; i < GameManager.s.d1Vector.size(); i++)
										{
											GameManager.s.d1Vector.elementAt(i).destroyIfEnemy();
										}
										continue;
									case 3:
										for (int i = 0; i < GameManager.s.d2Vector.size(); i++)
										{
											GameManager.s.d2Vector.elementAt(i).destroyIfEnemy();
										}
										continue;
									case 4:
										for (int i = 0; i < GameManager.s.d3Vector.size(); i++)
										{
											GameManager.s.d3Vector.elementAt(i).destroyIfEnemy();
										}
										continue;
									case 5:
										for (int i = 0; i < GameManager.s.d4Vector.size(); i++)
										{
											GameManager.s.d4Vector.elementAt(i).destroyIfEnemy();
										}
										continue;
									case 6:
										for (int i = 0; i < GameManager.s.d5Vector.size(); i++)
										{
											GameManager.s.d5Vector.elementAt(i).destroyIfEnemy();
										}
										continue;
									case 7:
										for (int i = 0; i < GameManager.s.d6Vector.size(); i++)
										{
											GameManager.s.d6Vector.elementAt(i).destroyIfEnemy();
										}
										continue;
									case 8:
										for (int i = 0; i < GameManager.s.allyVector.size(); i++)
										{
											GameManager.s.allyVector.elementAt(i).destroyIfEnemy();
										}
										for (int i = 0; i < GameManager.s.d7Vector.size(); i++)
										{
											GameManager.s.d7Vector.elementAt(i).destroyIfEnemy();
										}
										continue;
									}
								}
							}
						}
						else
						{
							if (key.StartsWith("color"))
							{
								// Each color: line resets the blend flags. "ff0000,false,additive"
								// sets only slot 0 plus additive blending, and fewer than two
								// values clears the tint.
								this.bAdditive = (this.bMultiply = false);
								string[] parts = StringUtil.getStrings(arg, ",");
								try
								{
									if (parts.Length >= 2)
									{
										this.colors = new MyColor[2];
										if (!parts[0].Equals("false"))
										{
											this.colors[0] = new MyColor(Convert.ToInt32(parts[0], 16));
										}
										if (!parts[1].Equals("false"))
										{
											this.colors[1] = new MyColor(Convert.ToInt32(parts[1], 16));
										}
										if (parts.Length >= 3)
										{
											if (parts[2].Equals("additive"))
											{
												this.bAdditive = true;
											}
											else if (parts[2].Equals("multiply"))
											{
												this.bMultiply = true;
											}
										}
									}
									else
									{
										this.colors = null;
									}
									continue;
								}
								catch (Exception ex)
								{
									this.colors = null;
									Debug.Log(ex.StackTrace);
									continue;
								}
							}
							if (key.StartsWith("bgcolor"))
							{
								ScreenGame._ref.bgColor = new MyColor(Convert.ToInt32(arg, 16));
							}
							else if (key.StartsWith("fgcolor"))
							{
								ScreenGame._ref.fgColor = new MyColor(Convert.ToInt32(arg, 16));
							}
							else if (key.StartsWith("msg"))
							{
								if (!GameManager.bPreLoading)
								{
									GameManager.s.msgSetting(arg, GameManager.s.normal_time);
								}
							}
							else if (key.StartsWith("end"))
							{
								if (!GameManager.bPreLoading)
								{
									GameManager.s.isComplete = true;
								}
							}
							else if (key.StartsWith("next"))
							{
								if (!GameManager.bPreLoading)
								{
									ScreenGame._ref.next = true;
								}
							}
							else if (key.StartsWith("size_add"))
							{
								this.size_add = (float)Convert.ToDouble(arg);
							}
							else if (key.StartsWith("hp_add"))
							{
								this.hp_add = Convert.ToInt32(arg);
							}
							else if (key.StartsWith("life"))
							{
								this.life = Convert.ToInt32(arg);
							}
							else if (key.StartsWith("alpha"))
							{
								this.alpha = Convert.ToInt32(arg);
							}
							else if (key.StartsWith("arc_add"))
							{
								if (arg.Equals("random"))
								{
									// random picks an angle of MathUtil.random() times 2π; any
									// other value is read as degrees and converted to radians.
									this.arc_add = (float)(MathUtil.random() * 2.0 * Math.PI);
								}
								else
								{
									this.arc_add = MathUtil.toRadian((float)Convert.ToDouble(arg));
								}
							}
							else
							{
								if (key.StartsWith("e"))
								{
									string[] parts = StringUtil.getStrings(arg, ",");
									// Spawns need exactly six fields (name, x, y, hp, rank and a
									// sixth passed through), otherwise the line is skipped. With
									// pt_add:10,20 and x=5, y=5 the enemy starts at x 15 and y 25
									// times gameRectRatio.
									if (parts.Length == 6)
									{
										string enemyName = parts[0];
										int initX = Convert.ToInt32(parts[1]) + this.initPt.X;
										int initY = Convert.ToInt32(parts[2]) + this.initPt.Y;
										initY = (int)((float)initY * GameManager.gameRectRatio);
										int initHP = Convert.ToInt32(parts[3]);
										int rank = Convert.ToInt32(parts[4]);
										string enemyInfoStr = ScreenGame._ref.enemyTable[enemyName];
										if (enemyInfoStr != null)
										{
											UnitEnemyAlly enemy = new UnitEnemyAlly(enemyName, enemyInfoStr, initX, initY, initHP, rank, true, this.rts, this.rxs, this.rys, this.abs, this.speed_add, this.size_add, this.arc_add, parts[5], this.rr, this.colors, this.hp_add, this.alpha, this.life, this.bAdditive, this.bMultiply);
											if (this.addDestroyList)
											{
												this.destroyListVector.addElement(enemy);
											}
											if (this.u_add)
											{
												if (this.unit != null)
												{
													this.unit.lower = enemy;
												}
												enemy.upper = this.unit;
												this.unit = enemy;
											}
										}
									}
									continue;
								}
								if (key.StartsWith("a"))
								{
									string[] parts = StringUtil.getStrings(arg, ",");
									if (parts.Length == 6)
									{
										string allyName = parts[0];
										int initX = Convert.ToInt32(parts[1]) + this.initPt.X;
										// Unlike enemies, ally y is not scaled by gameRectRatio.
										int initY = Convert.ToInt32(parts[2]) + this.initPt.Y;
										int initHP = Convert.ToInt32(parts[3]);
										int rank = Convert.ToInt32(parts[4]);
										string allyInfoStr = GameManager.s.allyTable[allyName];
										if (allyInfoStr != null)
										{
											UnitEnemyAlly ally = new UnitEnemyAlly(allyName, allyInfoStr, initX, initY, initHP, rank, false, this.rts, this.rxs, this.rys, this.abs, this.speed_add, this.size_add, this.arc_add, parts[5], this.rr, this.colors, this.hp_add, this.alpha, this.life, this.bAdditive, this.bMultiply);
											if (this.addDestroyList)
											{
												this.destroyListVector.addElement(ally);
											}
											if (this.u_add)
											{
												if (this.unit != null)
												{
													this.unit.lower = ally;
												}
												ally.upper = this.unit;
												this.unit = ally;
											}
										}
									}
									continue;
								}
								if (key.StartsWith("until"))
								{
									this.until = Convert.ToInt32(arg);
									// Stops reading so parse can wait for the enemy count.
									break;
								}
								if (key.StartsWith("loop"))
								{
									this.loop(tokenizer, arg);
									break;
								}
								if (key.StartsWith("set"))
								{
									this.setPattern(tokenizer, arg);
									continue;
								}
								if (key.StartsWith("run"))
								{
									this.exePattern(arg);
									break;
								}
								if (key.StartsWith("pt_add"))
								{
									int[] offset = StringUtil.getInts(arg, ",");
									if (offset.Length == 2)
									{
										this.initPt.X = offset[0];
										this.initPt.Y = offset[1];
										continue;
									}
									continue;
								}
								else if (key.StartsWith("speed_add"))
								{
									// Scaled by the difficulty speed factor, so speed_add:2 on
									// HARD becomes about 2.218.
									this.speed_add = (float)(Convert.ToDouble(arg) * SaveData.speedUPFactor);
									continue;
								}
								else
								{
									if (key.StartsWith("break"))
									{
										// Once the enemy count is at or below the limit, the rest
										// of the current block is dropped. Either way reading
										// stops for this call.
										int limit = Convert.ToInt32(arg);
										if (GameManager.s.enemyVector.size() <= limit)
										{
											this.stack.removeElement(tokenizer);
										}
										return true;
									}
									if (key.StartsWith("unit"))
									{
										if (arg.Equals("start"))
										{
											this.u_add = true;
										}
										else
										{
											this.u_add = false;
										}
										// Starting or stopping a chain always forgets the previous
										// unit, so a new chain never links to the old one.
										this.unit = null;
										continue;
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					// A bad line is logged and reading stops for this call; the line is already
					// consumed, so the next call goes on after it.
					Debug.Log(line);
					Debug.LogError(ex);
					break;
				}
			}
			return true;
		}
	}
}
