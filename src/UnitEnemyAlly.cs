/*
 * Builds an enemy or ally unit from a newline-separated key:value script, puts it into one of
 * GameManager's groups by its layer number, and then moves it each frame along waypoint routes.
 * The constructor parses the script in one pass. Weapon blocks go into a temporary table, and a
 * later 'weapons' line turns that table into per-level weapon sets. It then adjusts HP, speed,
 * size and arc, and may claim the boss slot. setVariable switches between alternative routes on a
 * countdown, and move steps toward the current waypoint and sets the facing angle. destroy removes
 * the unit from its group by index and plays explosion effects.
 */
using System;
using System.Collections;
using UnityEngine;

internal class UnitEnemyAlly : Unit
{
	/// <summary>
	/// Waypoint coordinates of the route in use, read in step through the index count. The default
	/// single point (100,100) applies when no routes are passed in.
	/// </summary>
	public int[] rx = new int[]
	{
		100
	};

	public int[] ry = new int[]
	{
		100
	};

	/// <summary>
	/// Spawn position, added to every waypoint unless abs is set.
	/// </summary>
	public int sx;

	public int sy;

	/// <summary>
	/// Frames left on the current route. The default -1 is never counted down, so the unit keeps a
	/// single route.
	/// </summary>
	public int rt = -1;

	/// <summary>
	/// Parallel arrays with one entry per route: its duration and its two waypoint lists. The
	/// constructor and setVariable index all three with the same number.
	/// </summary>
	public int[] rts = new int[0];

	public int[][] rxs = new int[0][];

	public int[][] rys = new int[0][];

	public int rtsIndex;

	/// <summary>
	/// Facing rule used by move: 0 faces the direction of travel, and 1 aims at the striker. 5 also
	/// aims at the striker but turns at most 0.02 rad per frame. Any other value, including this
	/// default, leaves spin_Arc unchanged.
	/// </summary>
	public int movetype = 2;

	/// <summary>
	/// When false, finishing the route teleports the unit to its first waypoint instead of steering
	/// back to it.
	/// </summary>
	public bool rr = true;

	/// <summary>
	/// Values 1 and 3 stop movement while a burst is in progress, and 2 and 3 spin the unit during
	/// a burst.
	/// </summary>
	public int shoottype;

	/// <summary>
	/// 0 makes the unit's death play explosion sounds, and for enemies also sets _bCreateDestroy.
	/// </summary>
	public int desttype;

	/// <summary>
	/// Index of the waypoint being approached in rx and ry.
	/// </summary>
	private int count;

	public bool abs;

	public bool followStriker;

	/// <summary>
	/// Last aiming angle, reused when the computed angle lands exactly on 0.
	/// </summary>
	private float old_Spin_Arc;

	public float speed_add;

	public float size_add;

	public float arc_add;

	public UnitEnemyAlly()
	{
	}

	public UnitEnemyAlly(string ID, string info, int X, int Y, int desttype, int enemytype, bool isEnemy, int[] rts, int[][] rxs, int[][] rys, bool abs, float speed_add, float size_add, float arc_add, string nvh, bool rr, MyColor[] colors, int hp_add, int alpha, int li, bool bAdditive, bool bMultiply)
	{
		this.bEnemy = isEnemy;
		// Enemies end up 0.12 smaller than the size_add they are given.
		if (this.bEnemy)
		{
			size_add -= 0.12f;
		}
		this.ID = ID;
		// Held until HP, speed and size are final, then spawned at the unit's position near the
		// end of the constructor.
		string startPattern = null;
		this.rr = rr;
		this.speed_add = speed_add;
		this.size_add = size_add;
		this.arc_add = arc_add;
		this.alpha = alpha;
		this.lifeTime = li;
		if (nvh.Equals("h"))
		{
			this.hFlip = true;
		}
		else if (nvh.Equals("v"))
		{
			this.vFlip = true;
		}
		// rys and rts must be at least as long as rxs. With no routes, the defaults stay and
		// setVariable never switches routes.
		if (rxs.Length != 0)
		{
			this.rxs = rxs;
			this.rys = rys;
			this.rts = rts;
			this.rx = rxs[0];
			this.ry = rys[0];
			this.rt = rts[0];
		}
		this.abs = abs;
		this.sx = X;
		this.sy = Y;
		this.X = X;
		this.Y = Y;
		this.desttype = desttype;
		this.layer = enemytype;
		// enemytype picks the group and which collider flags are set. Types 2 to 6 set neither
		// flag, and 7 sets only the attack flag.
		switch (enemytype)
		{
		case 0:
			if (isEnemy)
			{
				this.group = GameManager.s.enemyVector;
				this.bColliderTarget = true;
			}
			else
			{
				this.group = GameManager.s.allyVector;
				this.bColliderAttack = true;
				this.bColliderTarget = true;
			}
			break;
		case 1:
			if (isEnemy)
			{
				this.group = GameManager.s.enemyxVector;
				this.bColliderAttack = true;
				this.bColliderTarget = true;
			}
			else
			{
				this.group = GameManager.s.allyVector;
				this.bColliderAttack = true;
				this.bColliderTarget = true;
			}
			break;
		case 2:
			this.group = GameManager.s.d1Vector;
			break;
		case 3:
			this.group = GameManager.s.d2Vector;
			break;
		case 4:
			this.group = GameManager.s.d3Vector;
			break;
		case 5:
			this.group = GameManager.s.d4Vector;
			break;
		case 6:
			this.group = GameManager.s.d5Vector;
			break;
		case 7:
			if (isEnemy)
			{
				this.group = GameManager.s.d6Vector;
				this.bColliderAttack = true;
			}
			else
			{
				this.group = GameManager.s.d7Vector;
				this.bColliderAttack = true;
			}
			break;
		}
		// Blocks nested in the script are consumed from this same tokenizer by Weapon and
		// makePattern, so the loop resumes after each block.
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
			if (key.Equals("shoottype"))
			{
				this.shoottype = Convert.ToInt32(value);
			}
			else if (key.Equals("follow"))
			{
				this.followStriker = true;
			}
			else if (key.Equals("movetype"))
			{
				this.movetype = Convert.ToInt32(value);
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
					Weapon[] levelWeapons = new Weapon[fields.Length - 1];
					for (int j = 0; j < levelWeapons.Length; j++)
					{
						levelWeapons[j] = (this.weaponTable[fields[j]] as Weapon).cloneWeapon();
					}
					this.weaponss[i] = levelWeapons;
					this.weaponssTime[i] = Convert.ToInt32(fields[fields.Length - 1]);
				}
				if (this.weaponss.Length > 0)
				{
					this.weapons = this.weaponss[0];
					this.weaponsTime = this.weaponssTime[0];
				}
				// Clearing the table turns any later 'weapons' line into a no-op unless new weapon
				// blocks come first.
				this.weaponTable = null;
			}
			else if (key.Equals("weapon"))
			{
				// The value is the weapon ID, and a repeated ID makes Hashtable.Add throw.
				if (this.weaponTable == null)
				{
					this.weaponTable = new Hashtable();
				}
				// Enemy weapons are built as non-ally, so their timing is divided by
				// SaveData.speedUPFactor and they aim at the striker.
				if (this.bEnemy)
				{
					this.weaponTable.Add(value, new Weapon(this.ID, value, stringTokenizer, false));
				}
				else
				{
					this.weaponTable.Add(value, new Weapon(this.ID, value, stringTokenizer, true));
				}
			}
			else if (key.Equals("power"))
			{
				// A value of 2 becomes 2.1.
				this.power = (float)Convert.ToDouble(value) * 1.05f;
			}
			else if (key.Equals("life"))
			{
				this.lifeTime = Convert.ToInt32(value);
			}
			else if (key.StartsWith("set"))
			{
				if (value.Equals("destroy"))
				{
					this.strDestroy = GameManager.s.makePattern(stringTokenizer);
				}
				else if (value.Equals("start"))
				{
					startPattern = GameManager.s.makePattern(stringTokenizer);
				}
			}
			else
			{
				this.parseCommonUnitSetting(key, value);
			}
		}
		this.group.addElement(this);
		if (colors != null)
		{
			this.bgColor = colors[0];
			this.fgColor = colors[1];
		}
		// The flags are overwritten only when one is requested, so a false/false call keeps
		// whatever parsing set.
		if (bAdditive || bMultiply)
		{
			this.bAdditive = bAdditive;
			this.bMultiply = bMultiply;
		}
		// HP that is zero or below after hp_add is clamped to 0. Positive enemy HP is then scaled.
		// 100 HP with speedUPFactor 1 becomes 120, then is multiplied by (stage+2)/2, giving 120
		// at stage 0 and 240 at stage 2.
		this.HP.Value += hp_add;
		if (this.HP <= 0f)
		{
			this.HP.Value = 0f;
		}
		else if (isEnemy)
		{
			this.HP.Value = (int)(1.2f * (float)this.HP * SaveData.speedUPFactor * SaveData.speedUPFactor) * (SaveData.getStage() + 2f) / 2f;
		}
		// Max HP takes the adjusted value.
		this.HP_MAX = this.HP;
		// This unit's speed, size and arc arrays are bumped by its additions, and the unit then
		// reads slot 0.
		this.speeds[0] += speed_add;
		this.speeds[1] += speed_add;
		this.sizes[0] += size_add;
		this.sizes[1] += size_add;
		this.spin_Arcs[0] += arc_add;
		this.spin_Arcs[1] += arc_add;
		this.speed = this.speeds[0];
		this.size = this.sizes[0];
		this.spin_Arc = this.spin_Arcs[0];
		// The pattern text is prefixed with a pt_add line carrying the unit's position, so the
		// pattern spawns there.
		if (startPattern != null)
		{
			(GameManager.s.nowScreen as ScreenGame).makeParsing(string.Concat(new object[]
			{
				"pt_add:",
				this.X,
				",",
				this.Y,
				"\n",
				startPattern
			}));
		}
		this.initUnit3D();
		if (this.desttype == 0 && this.bEnemy)
		{
			this._bCreateDestroy = true;
		}
		// An enemy that can be hit and has at least 3000 max HP becomes the boss if none is set,
		// the current boss is destroyed, or this unit has more max HP. Becoming the boss also
		// turns off bCheatSpeed.
		if (isEnemy && this.bColliderTarget && this.HP_MAX >= 3000f && (GameManager.s.boss == null || this.HP_MAX > GameManager.s.boss.HP_MAX || GameManager.s.boss.destroyed))
		{
			GameManager.s.boss = this;
			ScreenGame.bCheatSpeed = false;
		}
	}

	public override void setVariable()
	{
		// rt counts down to 0, then the unit switches to the next route, wrapping to the first.
		// With rts {120, 60}, the unit follows route 0 for 120 frames and route 1 for 60. A
		// negative entry stops switching, and a 0 entry switches again on the next frame.
		if (this.rt > 0)
		{
			this.rt--;
		}
		if (this.rt == 0)
		{
			this.rtsIndex++;
			if (this.rtsIndex == this.rts.Length)
			{
				this.rtsIndex = 0;
			}
			this.rx = this.rxs[this.rtsIndex];
			this.ry = this.rys[this.rtsIndex];
			this.rt = this.rts[this.rtsIndex];
			// The new route starts from its first waypoint.
			this.count = 0;
		}
		base.setVariable();
	}

	/// <summary>
	/// idx is the unit's position in its group and is used to remove it.
	/// </summary>
	public override void destroy(int idx)
	{
		this.runDestroyScript();
		if (this.group != null)
		{
			this.group.removeElementAt(idx);
		}
		if (this.desttype == 0 && GameManager.bGamePlaying)
		{
			// Killing the boss also clears every enemy bullet.
			if (this == GameManager.s.boss)
			{
				Sounds.s.playEffect(Sounds.s.EXPLOSION_BOSS, 0);
				GameManager.destroyAllUnits(GameManager.s.enemyBulletVector, false);
			}
			else
			{
				Sounds.s.playEffect(Sounds.s.EXPLOSION, 3);
			}
		}
		if (this.upper != null)
		{
			this.upper.destroyed = true;
		}
		if (this.lower != null)
		{
			this.lower.destroyed = true;
		}
	}

	public override void move()
	{
		// Following units copy the striker's position and skip the route and facing logic.
		if (this.followStriker)
		{
			this.X = GameManager.s.striker.X;
			this.Y = GameManager.s.striker.Y;
			return;
		}
		float targetX = this.rx[this.count];
		float targetY = this.ry[this.count];
		if (!this.abs)
		{
			targetX += this.sx;
			targetY += this.sy;
		}
		float dx = targetX - this.X;
		// dy is negated so that positive means the target is higher on screen, which the angle
		// math below relies on.
		float dy = -targetY + this.Y;
		bool bursting = false;
		// A weapon with minlength2 above 0 is mid-burst or about to start one.
		for (int i = 0; i < this.weapons.Length; i++)
		{
			if (this.weapons[i].minlength2 > 0)
			{
				bursting = true;
				break;
			}
		}
		if (this.speed != 0f && ((this.shoottype != 1 && this.shoottype != 3) || !bursting))
		{
			// Steps exactly speed along the line to the target. From (0,0) toward (30,40) at speed
			// 5, the distance is 50 and the unit moves to (3,4).
			float dist = (float)Math.Sqrt(Math.Pow(targetX - this.X, 2.0) + Math.Pow(targetY - this.Y, 2.0));
			this.X += dx / dist * this.speed;
			this.Y += -dy / dist * this.speed;
		}
		if ((this.shoottype == 2 || this.shoottype == 3) && bursting)
		{
			// Spins 0.5 rad per frame, wrapping to 0 past a full turn.
			this.spin_Arc += 0.5f;
			if (this.spin_Arc > Math.PI * 2)
			{
				this.spin_Arc = 0f;
			}
		}
		else
		{
			switch (this.movetype)
			{
			case 0:
				// atan covers targets to the right, and adding pi covers targets to the left. The
				// angle is brought into 0..2pi, then a quarter turn is subtracted.
				if (dx >= 0f)
				{
					this.spin_Arc = (float)Math.Atan(dy / dx);
				}
				else
				{
					this.spin_Arc = (float)(Math.Atan(dy / dx) + Math.PI);
				}
				if (this.spin_Arc < 0f)
				{
					this.spin_Arc += (float)(Math.PI * 2);
				}
				this.spin_Arc -= (float)(Math.PI / 2);
				break;
			case 1:
			case 5:
			{
				float toStrikerX = GameManager.s.striker.X - this.X;
				float toStrikerY = -GameManager.s.striker.Y + this.Y;
				if (toStrikerX != 0f)
				{
					float arc = 0f;
					if (toStrikerX >= 0f)
					{
						arc = (float)Math.Atan(toStrikerY / toStrikerX);
					}
					else
					{
						arc = (float)(Math.Atan(toStrikerY / toStrikerX) + Math.PI);
					}
					if (arc < 0f)
					{
						arc += (float)(Math.PI * 2);
					}
					if (arc > 0f && arc < Math.PI * 2)
					{
						arc -= (float)(Math.PI / 2);
						// The unit's second arc value is subtracted as a fixed offset from the
						// aim.
						arc -= this.spin_Arcs[1];
					}
					else
					{
						arc = this.old_Spin_Arc;
					}
					if (this.movetype == 5)
					{
						// Caps the turn rate: the angle moves at most 0.02 rad toward the aim each
						// frame.
						float turn = arc - this.spin_Arc;
						if (Mathf.Abs(turn) > 0.02f)
						{
							if (turn > 0f)
							{
								arc = this.spin_Arc + 0.02f;
							}
							else
							{
								arc = this.spin_Arc - 0.02f;
							}
						}
					}
					this.spin_Arc = arc;
					this.old_Spin_Arc = this.spin_Arc;
				}
				break;
			}
			}
		}
		// The unit arrives when both axis gaps are below speed; it then snaps onto the waypoint
		// and takes the next one. With speed 0 it never arrives.
		if (Math.Abs(dx) < this.speed && Math.Abs(dy) < this.speed)
		{
			this.X = targetX;
			this.Y = targetY;
			this.count++;
			// Only as many waypoints as the shorter list holds are used.
			if (this.count >= Math.Min(this.rx.Length, this.ry.Length))
			{
				this.count = 0;
				if (!this.rr)
				{
					this.X = this.rx[0];
					this.Y = this.ry[0];
					if (!this.abs)
					{
						this.X += this.sx;
						this.Y += this.sy;
					}
				}
			}
		}
	}

	public override void fire()
	{
		// Units outside the screen do not fire.
		if (!base.isOutScreen())
		{
			base.fire();
		}
	}
}
