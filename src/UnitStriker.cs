/*
 * Represents the player's ship. The constructor parses the ship script like other units: a
 * description, special, bomb and destroy patterns, weapon blocks and a 'weapons' level list. It
 * then sets HP to 1, or 2 in real endless mode, replacing any energy line. Weapon level sets in
 * weaponss are stepped up by totalUpgrade, which startGame replays to match the purchased level
 * held in strikerInfo. setVariable caches a rotated bounding box once. fire, showCaseFire,
 * validatePosition and the four movement methods use that box to spread guns and keep the ship
 * inside GameManager.gameRect. Destroying the ship also destroys every ally and d7 unit and marks
 * the game as failed.
 */
using System;
using System.Collections;
using UnityEngine;

public class UnitStriker : Unit
{
	/// <summary>
	/// Kept so that clone can rebuild the ship from the same script.
	/// </summary>
	public string info;

	public string desc = "unknown";

	public string sp;

	public string strBomb;

	public string skillName;

	public string bombName;

	public StrikerInfo strikerInfo;

	/// <summary>
	/// Set once the bounding box has been computed, so setVariable does that work only on its first
	/// call.
	/// </summary>
	private bool bRotated;

	/// <summary>
	/// Frames since the showcase began; showCaseLevel is the showcase stage reached so far.
	/// </summary>
	private int showCaseCounter;

	private int showCaseLevel;

	/// <summary>
	/// Lets an unpurchased ship run showCaseFire until the preview ends.
	/// </summary>
	private bool bShowCasePreview;

	public UnitStriker(string ID, string info, StrikerInfo strikerInfo)
	{
		this.bEnemy = false;
		this.bStriker = true;
		this.strikerInfo = strikerInfo;
		// Display strings are looked up by ship index, for example ship3, ship3_skill and
		// ship3_bomb.
		this.name = Strings.getByName(string.Format("ship{0}", strikerInfo.idx));
		this.skillName = Strings.getByName(string.Format("ship{0}_skill", strikerInfo.idx));
		this.bombName = Strings.getByName(string.Format("ship{0}_bomb", strikerInfo.idx));
		this.bColliderTarget = true;
		this.info = info;
		this.ID = ID;
		this.ID_original = ID;
		StringTokenizer stringTokenizer = new StringTokenizer(info, "\n");
		while (stringTokenizer.hasMoreTokens())
		{
			string line = stringTokenizer.nextToken();
			int colon = line.IndexOf(":");
			if (colon == -1)
			{
				continue;
			}
			string key = line.Substring(0, colon);
			string value = line.Substring(colon + 1);
			if (key.Equals("desc"))
			{
				this.desc = value;
			}
			else if (key.StartsWith("set"))
			{
				// Set values match by prefix here, so any value starting with 'sp' reads the
				// special pattern.
				if (value.StartsWith("sp"))
				{
					this.sp = GameManager.s.makePattern(stringTokenizer);
				}
				else if (value.StartsWith("bomb"))
				{
					this.strBomb = GameManager.s.makePattern(stringTokenizer);
				}
				else if (value.StartsWith("destroy"))
				{
					this.strDestroy = GameManager.s.makePattern(stringTokenizer);
				}
			}
			else if (key.Equals("energy"))
			{
				this.HP_MAX.Value = Convert.ToInt32(value);
				this.HP.Value = this.HP_MAX;
			}
			else if (key.Equals("weapons") && this.weaponTable != null)
			{
				string[] levels = StringUtil.getStrings(value, "/");
				this.weaponss = new Weapon[levels.Length][];
				this.weaponssTime = new int[levels.Length];
				for (int i = 0; i < this.weaponss.Length; i++)
				{
					string[] fields = StringUtil.getStrings(levels[i], ",");
					Weapon[] levelWeapons = new Weapon[fields.Length];
					for (int j = 0; j < levelWeapons.Length; j++)
					{
						levelWeapons[j] = (this.weaponTable[fields[j]] as Weapon).cloneWeapon();
					}
					this.weaponss[i] = levelWeapons;
					this.weaponssTime[i] = -1;
				}
				if (this.weaponss.Length > 0)
				{
					this.weapons = this.weaponss[0];
					this.weaponsTime = this.weaponssTime[0];
				}
				this.weaponTable = null;
			}
			else if (key.Equals("weapon"))
			{
				if (this.weaponTable == null)
				{
					this.weaponTable = new Hashtable();
				}
				this.weaponTable.Add(value, new Weapon(this.ID, value, stringTokenizer, true));
			}
			else
			{
				this.parseCommonUnitSetting(key, value);
			}
		}
		this.speed = this.speeds[0];
		this.size = this.sizes[0];
		this.spin_Arc = this.spin_Arcs[0];
		this.initUnit3D();
		// HP is fixed after parsing, replacing any energy line.
		float hp = (!MyGlobal.bRealEndlessMode) ? 1f : 2f;
		this.HP_MAX.Value = hp;
		this.HP.Value = hp;
		this._bCreateDestroy = true;
		// The highest weapon level index, so three levels give 2.
		strikerInfo.levelMAX = this.weaponss.Length - 1;
	}

	public UnitStriker clone()
	{
		// Builds a new ship by re-parsing the stored script, which creates fresh weapon clones and
		// counters.
		return new UnitStriker(this.ID_original, this.info, this.strikerInfo);
	}

	public bool upgradeLevel()
	{
		// Raises the level up to levelMAX and returns false at the cap. Reaching level 0 unlocks
		// AC_TYPE[idx]. Reaching a level for which isMaxLevel reports true unlocks AC_TYPE[10 +
		// idx].
		if (this.strikerInfo.level < this.strikerInfo.levelMAX)
		{
			this.strikerInfo.level++;
			if (this.strikerInfo.level == 0)
			{
				MySocialLeaderboardManager.s.unlockAchievement(MySocialLeaderboardManager.AC_TYPE[this.strikerInfo.idx]);
			}
			else if (this.strikerInfo.isMaxLevel())
			{
				MySocialLeaderboardManager.s.unlockAchievement(MySocialLeaderboardManager.AC_TYPE[10 + this.strikerInfo.idx]);
			}
			return true;
		}
		return false;
	}

	public void init()
	{
		// Places the ship centered horizontally, two thirds of the way down, unrotated.
		this.Y = GameManager.gameRect.height / 3 * 2;
		this.X = GameManager.gameRect.width / 2;
		this.spin_Arc = 0f;
	}

	public override void fire()
	{
		// Several guns are spaced evenly over 1.7 times the ship's width. With minX -10, maxX 10
		// and three weapons, the span is 34, so the guns sit at X-17, X and X+17.
		if (this.weapons.Length == 1)
		{
			this.weapons[0].fire((int)this.X, (int)this.Y);
		}
		else
		{
			float span = (this.maxX - this.minX) * 1.7f;
			float gap = span / (this.weapons.Length - 1);
			float gunX = this.X - span / 2f;
			for (int i = 0; i < this.weapons.Length; i++)
			{
				this.weapons[i].fire((int)gunX, (int)this.Y);
				gunX += gap;
			}
		}
	}

	public void startGame(bool bFirst)
	{
		this.berserkTime = 30;
		if (bFirst)
		{
			// Replays purchased upgrades so that the weapon level matches strikerInfo.level. A
			// level of 0 or below adds none.
			for (int i = 0; i < this.strikerInfo.level; i++)
			{
				this.totalUpgrade();
			}
		}
	}

	public override void setVariable()
	{
		// Does not call the base setVariable: counters, position and bounds are all handled here.
		if (this.blink > 0)
		{
			this.blink--;
		}
		if (this.weaponsTime > 0)
		{
			this.weaponsTime--;
		}
		if (this.weaponsTime == 0)
		{
			this.weaponssIndex++;
			if (this.weaponssIndex == this.weaponss.Length)
			{
				this.weaponssIndex = 0;
			}
			this.weapons = this.weaponss[this.weaponssIndex];
			this.weaponsTime = this.weaponssTime[this.weaponssIndex];
		}
		// pt mirrors the position as integers, and enemy weapons aim at it.
		this.pt.X = (int)this.X;
		this.pt.Y = (int)this.Y;
		if (this.lifeTime > 0)
		{
			this.lifeTime--;
		}
		if (this.lifeTime == 0)
		{
			this.destroyed = true;
		}
		// Keeps size above zero so the scaled bounds never collapse.
		if (this.size <= 0f)
		{
			this.size = 0.01f;
		}
		// Builds the polar form of each outline vertex once. When xs is 0, the angle is +pi/2 or
		// -pi/2 by the sign of ys; otherwise it is atan(ys/xs). dists holds each vertex's distance
		// from the center.
		if (this.txs == null)
		{
			this.txs = new int[this.xs.Length];
			this.tys = new int[this.xs.Length];
			this.rads = new float[this.xs.Length];
			this.dists = new float[this.xs.Length];
			for (int i = 0; i < this.rads.Length; i++)
			{
				if (this.xs[i] == 0)
				{
					if (this.ys[i] > 0)
					{
						this.rads[i] = (float)(Math.PI / 2);
					}
					else
					{
						this.rads[i] = -(float)(Math.PI / 2);
					}
				}
				else
				{
					this.rads[i] = (float)Math.Atan((float)this.ys[i] / (float)this.xs[i]);
				}
				this.dists[i] = (float)Math.Sqrt(this.xs[i] * this.xs[i] + this.ys[i] * this.ys[i]);
			}
		}
		if (!this.bRotated)
		{
			// Rotates the outline to the current position and angle, then takes the minimum and
			// maximum of the result.
			OldClipArt.getRotatedPolygon(this.rads, this.dists, this.xs, this.ys, this.txs, this.tys, (int)this.X, (int)this.Y, this.spin_Arc, 1f, this.hFlip, this.vFlip);
			this.maxX = this.txs[0];
			this.minX = this.txs[0];
			this.maxY = this.tys[0];
			this.minY = this.tys[0];
			int len = Math.Min(this.txs.Length, this.tys.Length);
			for (int j = 1; j < len; j++)
			{
				if (this.txs[j] > this.maxX)
				{
					this.maxX = this.txs[j];
				}
				if (this.txs[j] < this.minX)
				{
					this.minX = this.txs[j];
				}
				if (this.tys[j] > this.maxY)
				{
					this.maxY = this.tys[j];
				}
				if (this.tys[j] < this.minY)
				{
					this.minY = this.tys[j];
				}
			}
			// Without contact attack, the hitbox loses a quarter of its height at the top and at
			// the bottom, so a 40-high box becomes 20 high.
			int inset = Math.Abs((int)(this.maxY - this.minY)) / 4;
			if (!this.bColliderAttack)
			{
				this.minY = this.minY + inset;
				this.maxY = this.maxY - inset;
			}
			// Bounds are stored relative to the ship's center, so they stay valid as it moves.
			this.maxX -= this.X;
			this.maxY -= this.Y;
			this.minX -= this.X;
			this.minY -= this.Y;
			this.maxX_save = this.maxX;
			this.minX_save = this.minX;
			this.maxY_save = this.maxY;
			this.minY_save = this.minY;
			this.bRotated = true;
		}
		// The saved bounds are multiplied by size*0.5 each frame, so size 2 keeps them as saved.
		float scale = this.size * 0.5f;
		this.maxX = this.maxX_save * scale;
		this.minX = this.minX_save * scale;
		this.maxY = this.maxY_save * scale;
		this.minY = this.minY_save * scale;
	}

	private bool weaponUpgrade()
	{
		// Moves one weapon level up within weaponss and reports whether it moved; weaponDowngrade
		// below does the same downward.
		if (this.weaponssIndex < this.weaponss.Length - 1)
		{
			this.weaponssIndex++;
			this.weapons = this.weaponss[this.weaponssIndex];
			this.weaponsTime = this.weaponssTime[this.weaponssIndex];
			return true;
		}
		return false;
	}

	private bool weaponDowngrade()
	{
		if (this.weaponssIndex > 0)
		{
			this.weaponssIndex--;
			this.weapons = this.weaponss[this.weaponssIndex];
			this.weaponsTime = this.weaponssTime[this.weaponssIndex];
			return true;
		}
		return false;
	}

	public void totalUpgrade()
	{
		if (this.weaponUpgrade())
		{
			// The level-up effect is shown only when the level actually rose.
			this._bShowLevelupFx = true;
		}
	}

	public void totalDowngrade()
	{
		// Takes one HP unless invincible, which brings a 1-HP ship to 0. The effect and vibration
		// happen either way.
		if (!MyGlobal.isInvincible)
		{
			this.HP.Value -= 1f;
		}
		this._bShowLevelDownFx = true;
		if (SaveData.useVibration)
		{
			Handheld.Vibrate();
		}
	}

	public bool spfire()
	{
		if (ScreenGame._ref != null)
		{
			ScreenGame._ref.makeParsing(string.Concat(new object[]
			{
				"pt_add:",
				(int)this.X,
				",",
				(int)this.Y,
				"\n",
				this.sp
			}));
			// The sound index comes from the current striker held by GameManager.
			Sounds.s.playEffect(Sounds.s.shipSP[GameManager.s.striker.strikerInfo.idx], 0);
		}
		// Always reports success.
		return true;
	}

	public void bombFire()
	{
		if (ScreenGame._ref != null)
		{
			ScreenGame._ref.makeParsing(string.Concat(new object[]
			{
				"pt_add:",
				(int)this.X,
				",",
				(int)this.Y,
				"\n",
				this.strBomb
			}));
			Sounds.s.playEffect(Sounds.s.shipBomb[GameManager.s.striker.strikerInfo.idx], 0);
		}
	}

	public void startShowCasePreview()
	{
		this.showCaseCounter = 0;
		this.showCaseLevel = 0;
		this.bShowCasePreview = true;
	}

	public void initShowcase()
	{
		// Unlike startShowCasePreview, this resets the showcase with the preview turned off.
		this.showCaseCounter = 0;
		this.showCaseLevel = 0;
		this.bShowCasePreview = false;
	}

	public void showCaseFire()
	{
		if (ScreenGame._ref != null && (this.strikerInfo.isPurchased() || this.bShowCasePreview))
		{
			// Stages advance every 120 frames. Stage 2 (frame 240) fires the special, and stage 3
			// (frame 360) fires the bomb when bombs are enabled. Stage 4 (frame 480) wraps to 0,
			// ends any preview and notifies the selection UI.
			int interval = 120;
			this.showCaseCounter++;
			if (this.showCaseCounter % interval == 0)
			{
				this.showCaseLevel++;
				int baseLevel = 1;
				if (this.showCaseLevel > baseLevel + 2)
				{
					this.showCaseLevel = 0;
					this.bShowCasePreview = false;
					UIManager.s.uiSelect.SendMessage("OnStopShowCasePreview");
				}
				if (this.showCaseLevel == baseLevel + 1)
				{
					ScreenGame._ref.makeParsing(string.Concat(new object[]
					{
						"pt_add:",
						(int)this.X,
						",",
						(int)this.Y,
						"\n",
						this.sp
					}));
					Sounds.s.playEffect(Sounds.s.shipSP[GameManager.s.striker.strikerInfo.idx], 0);
				}
				if (this.showCaseLevel == baseLevel + 2 && SaveData.bUseBomb)
				{
					ScreenGame._ref.makeParsing(string.Concat(new object[]
					{
						"pt_add:",
						(int)this.X,
						",",
						(int)this.Y,
						"\n",
						this.strBomb
					}));
					Sounds.s.playEffect(Sounds.s.shipBomb[GameManager.s.striker.strikerInfo.idx], 0);
				}
			}
			// Unpurchased previews show the top level, while purchased ships show their own level,
			// not below 0.
			int level = (!this.strikerInfo.isPurchased()) ? this.strikerInfo.levelMAX : Math.Max(this.strikerInfo.level, 0);
			Weapon[] levelWeapons = this.weaponss[level];
			if (levelWeapons.Length == 1)
			{
				levelWeapons[0].fire((int)this.X, (int)this.Y);
			}
			else
			{
				float span = (this.maxX - this.minX) * 1.7f;
				float gap = span / (levelWeapons.Length - 1);
				float gunX = this.X - span / 2f;
				for (int i = 0; i < levelWeapons.Length; i++)
				{
					levelWeapons[i].fire((int)gunX, (int)this.Y);
					gunX += gap;
				}
			}
		}
	}

	public override void destroy(int idx)
	{
		if (GameManager.bGamePlaying)
		{
			Sounds.s.playEffect(Sounds.s.EXPLOSION_BOSS, 0);
		}
		this.runDestroyScript();
		// Losing the ship destroys every ally and d7 unit and marks the game as failed.
		for (int i = 0; i < GameManager.s.allyVector.size(); i++)
		{
			GameManager.s.allyVector.elementAt(i).destroyed = true;
		}
		for (int j = 0; j < GameManager.s.d7Vector.size(); j++)
		{
			GameManager.s.d7Vector.elementAt(j).destroyed = true;
		}
		GameManager.s.isFailed = true;
	}

	public void validatePosition()
	{
		// Clamps the ship inside gameRect using its center-relative bounds.
		if (this.Y - this.maxY < 0f)
		{
			this.Y = this.maxY;
		}
		else if (this.Y > GameManager.gameRect.height + this.minY)
		{
			this.Y = GameManager.gameRect.height + this.minY;
		}
		if (this.X < -this.minX)
		{
			this.X = -this.minX;
		}
		else if (this.X > GameManager.gameRect.width - this.maxX)
		{
			this.X = GameManager.gameRect.width - this.maxX;
		}
	}

	public void toUp()
	{
		// Each step moves by speed and clamps only the edge it moves toward.
		this.Y -= this.speed;
		if (this.Y - this.maxY < 0f)
		{
			this.Y = this.maxY;
		}
	}

	public void toDown()
	{
		this.Y += this.speed;
		if (this.Y - this.minY > GameManager.gameRect.height)
		{
			this.Y = GameManager.gameRect.height + this.minY;
		}
	}

	public void toLeft()
	{
		this.X -= this.speed;
		if (this.X + this.minX < 0f)
		{
			this.X = -this.minX;
		}
	}

	public void toRight()
	{
		this.X += this.speed;
		if (this.X + this.maxX > GameManager.gameRect.width)
		{
			this.X = GameManager.gameRect.width - this.maxX;
		}
	}
}
