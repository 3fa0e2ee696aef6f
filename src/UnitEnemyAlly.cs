using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy or allied unit that follows a waypoint route, switches routes on a timer, rotates
/// toward its path or the striker, and may become the boss.
/// </summary>
internal class UnitEnemyAlly : Unit
{
	public int[] rx = new int[]
	{
		100
	};

	public int[] ry = new int[]
	{
		100
	};

	public int sx;

	public int sy;

	public int rt = -1;

	public int[] rts = new int[0];

	public int[][] rxs = new int[0][];

	public int[][] rys = new int[0][];

	public int rtsIndex;

	public int movetype = 2;

	public bool rr = true;

	public int shoottype;

	public int desttype;

	private int count;

	public bool abs;

	public bool followStriker;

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
		if (this.bEnemy)
		{
			// Enemies are drawn 0.12 smaller than the requested size.
			size_add -= 0.12f;
		}
		this.ID = ID;
		string text = null;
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
		// When route sets are given, the first one is used; otherwise the default single waypoint
		// (100,100) is used.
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
		this.X = (float)X;
		this.Y = (float)Y;
		this.desttype = desttype;
		this.layer = enemytype;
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
		string text2 = string.Empty;
		string text3 = string.Empty;
		string text4 = string.Empty;
		StringTokenizer stringTokenizer = new StringTokenizer(info, "\n");
		while (stringTokenizer.hasMoreTokens())
		{
			text2 = stringTokenizer.nextToken();
			int num = text2.IndexOf(":");
			if (num == -1)
			{
				continue;
			}
			text3 = text2.Substring(0, num);
			text4 = text2.Substring(num + 1);
			if (text3.Equals("shoottype"))
			{
				this.shoottype = Convert.ToInt32(text4);
			}
			else if (text3.Equals("follow"))
			{
				this.followStriker = true;
			}
			else if (text3.Equals("movetype"))
			{
				this.movetype = Convert.ToInt32(text4);
			}
			else if (text3.Equals("energy"))
			{
				this.HP_MAX.Value = Convert.ToInt32(text4);
				this.HP.Value = this.HP_MAX;
			}
			else if (text3.Equals("weapons") && this.weaponTable != null)
			{
				string[] strings = StringUtil.getStrings(text4, "/");
				this.weaponss = new Weapon[strings.Length][];
				this.weaponssTime = new int[strings.Length];
				for (int i = 0; i < this.weaponss.Length; i++)
				{
					string[] strings2 = StringUtil.getStrings(strings[i], ",");
					// For enemies, the last field of each level is its duration in frames, not a
					// weapon ID: "a,b,60" gives weapons a and b for 60 frames.
					Weapon[] array = new Weapon[strings2.Length - 1];
					for (int j = 0; j < array.Length; j++)
					{
						array[j] = (this.weaponTable[strings2[j]] as Weapon).cloneWeapon();
					}
					this.weaponss[i] = array;
					this.weaponssTime[i] = Convert.ToInt32(strings2[strings2.Length - 1]);
				}
				if (this.weaponss.Length > 0)
				{
					this.weapons = this.weaponss[0];
					this.weaponsTime = this.weaponssTime[0];
				}
				this.weaponTable = null;
			}
			else if (text3.Equals("weapon"))
			{
				if (this.weaponTable == null)
				{
					this.weaponTable = new Hashtable();
				}
				if (this.bEnemy)
				{
					this.weaponTable.Add(text4, new Weapon(this.ID, text4, stringTokenizer, false));
				}
				else
				{
					this.weaponTable.Add(text4, new Weapon(this.ID, text4, stringTokenizer, true));
				}
			}
			else if (text3.Equals("power"))
			{
				// Power from the definition is raised by 5 percent.
				this.power = (float)Convert.ToDouble(text4) * 1.05f;
			}
			else if (text3.Equals("life"))
			{
				this.lifeTime = Convert.ToInt32(text4);
			}
			else if (text3.StartsWith("set"))
			{
				if (text4.Equals("destroy"))
				{
					this.strDestroy = GameManager.s.makePattern(stringTokenizer);
				}
				else if (text4.Equals("start"))
				{
					// The start pattern is kept and run only after position and stats are final.
					text = GameManager.s.makePattern(stringTokenizer);
				}
			}
			else
			{
				this.parseCommonUnitSetting(text3, text4);
			}
		}
		// Added to its group before the stat scaling, so it is already listed while the start
		// script runs.
		this.group.addElement(this);
		if (colors != null)
		{
			this.bgColor = colors[0];
			this.fgColor = colors[1];
		}
		if (bAdditive || bMultiply)
		{
			this.bAdditive = bAdditive;
			this.bMultiply = bMultiply;
		}
		this.HP.Value += (float)hp_add;
		if (this.HP <= 0f)
		{
			this.HP.Value = 0f;
		}
		else if (isEnemy)
		{
			// Enemy HP scales by 1.2 × factor², is truncated, then multiplied by (stage+2)/2. For
			// 100 HP, a factor of 1 and stage 0, that gives 120.
			float value = (float)((int)(1.2f * (float)this.HP * SaveData.speedUPFactor * SaveData.speedUPFactor));
			this.HP.Value = value * (SaveData.getStage() + 2f) / 2f;
		}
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
		if (text != null)
		{
			(GameManager.s.nowScreen as ScreenGame).makeParsing(string.Concat(new object[]
			{
				"pt_add:",
				this.X,
				",",
				this.Y,
				"\n",
				text
			}));
		}
		this.initUnit3D();
		if (this.desttype == 0 && this.bEnemy)
		{
			this._bCreateDestroy = true;
		}
		// A targetable enemy with at least 3000 HP becomes the boss if there is none, if it is
		// stronger, or if the current boss is destroyed.
		if (isEnemy && this.bColliderTarget && this.HP_MAX >= 3000f && (GameManager.s.boss == null || this.HP_MAX > GameManager.s.boss.HP_MAX || GameManager.s.boss.destroyed))
		{
			GameManager.s.boss = this;
			ScreenGame.bCheatSpeed = false;
		}
	}

	public override void setVariable()
	{
		if (this.rt > 0)
		{
			this.rt--;
		}
		// The route timer moves to the next route set and wraps around; a route time of -1 never
		// switches.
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
			this.count = 0;
		}
		base.setVariable();
	}

	public override void destroy(int idx)
	{
		this.runDestroyScript();
		if (this.group != null)
		{
			this.group.removeElementAt(idx);
		}
		if (this.desttype == 0 && GameManager.bGamePlaying)
		{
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
		if (this.followStriker)
		{
			this.X = GameManager.s.striker.X;
			this.Y = GameManager.s.striker.Y;
			return;
		}
		float num = (float)this.rx[this.count];
		float num2 = (float)this.ry[this.count];
		if (!this.abs)
		{
			num += (float)this.sx;
			num2 += (float)this.sy;
		}
		float num3 = num - this.X;
		float num4 = -num2 + this.Y;
		bool flag = false;
		for (int i = 0; i < this.weapons.Length; i++)
		{
			if (this.weapons[i].minlength2 > 0)
			{
				flag = true;
				break;
			}
		}
		// Shoot types 1 and 3 stop moving while any weapon is mid-burst.
		if (this.speed != 0f && ((this.shoottype != 1 && this.shoottype != 3) || !flag))
		{
			float num5 = (float)Math.Sqrt(Math.Pow((double)(num - this.X), 2.0) + Math.Pow((double)(num2 - this.Y), 2.0));
			this.X += num3 / num5 * this.speed;
			this.Y += -num4 / num5 * this.speed;
		}
		if ((this.shoottype == 2 || this.shoottype == 3) && flag)
		{
			// Types 2 and 3 spin 0.5 rad per frame during a burst.
			this.spin_Arc += 0.5f;
			if ((double)this.spin_Arc > 6.283185307179586)
			{
				this.spin_Arc = 0f;
			}
		}
		else
		{
			switch (this.movetype)
			{
			case 0:
				if (num3 >= 0f)
				{
					this.spin_Arc = (float)Math.Atan((double)(num4 / num3));
				}
				else
				{
					this.spin_Arc = (float)(Math.Atan((double)(num4 / num3)) + 3.1415926535897931);
				}
				if (this.spin_Arc < 0f)
				{
					this.spin_Arc += (float)6.2831853071795862;
				}
				// The quarter turn lines the sprite up with its heading.
				this.spin_Arc -= 1.57079637f;
				break;
			case 1:
			case 5:
			{
				float num6 = GameManager.s.striker.X - this.X;
				float num7 = -GameManager.s.striker.Y + this.Y;
				if (num6 != 0f)
				{
					float num8 = 0f;
					if (num6 >= 0f)
					{
						num8 = (float)Math.Atan((double)(num7 / num6));
					}
					else
					{
						num8 = (float)(Math.Atan((double)(num7 / num6)) + 3.1415926535897931);
					}
					if (num8 < 0f)
					{
						num8 += (float)6.2831853071795862;
					}
					// An angle of exactly 0 keeps the previous heading.
					if ((double)num8 > 0.0 && (double)num8 < 6.283185307179586)
					{
						num8 -= 1.57079637f;
						num8 -= this.spin_Arcs[1];
					}
					else
					{
						num8 = this.old_Spin_Arc;
					}
					if (this.movetype == 5)
					{
						float num9 = num8 - this.spin_Arc;
						// Type 5 turns at most 0.02 rad per frame.
						if (Mathf.Abs(num9) > 0.02f)
						{
							if (num9 > 0f)
							{
								num8 = this.spin_Arc + 0.02f;
							}
							else
							{
								num8 = this.spin_Arc - 0.02f;
							}
						}
					}
					this.spin_Arc = num8;
					this.old_Spin_Arc = this.spin_Arc;
				}
				break;
			}
			}
		}
		// A waypoint counts as reached when both deltas are under one step; the unit then snaps to
		// it.
		if ((double)Math.Abs(num3) < (double)this.speed && (double)Math.Abs(num4) < (double)this.speed)
		{
			this.X = num;
			this.Y = num2;
			this.count++;
			if (this.count >= Math.Min(this.rx.Length, this.ry.Length))
			{
				this.count = 0;
				// Without rr, the unit jumps back to the first waypoint instead of travelling back
				// to it.
				if (!this.rr)
				{
					this.X = (float)this.rx[0];
					this.Y = (float)this.ry[0];
					if (!this.abs)
					{
						this.X += (float)this.sx;
						this.Y += (float)this.sy;
					}
				}
			}
		}
	}

	public override void fire()
	{
		// Units off screen never fire, so their weapon counters do not advance.
		if (!base.isOutScreen())
		{
			base.fire();
		}
	}
}
