/*
 * Base for every game object, covering settings parsed from definition text, a per-frame pipeline
 * and hit handling. action runs move, setVariable and paint in that order. setVariable advances
 * the life, speed, arc and size animations, rotates the outline polygon and stores an axis-aligned
 * box relative to X, Y. attack tests that box against another unit and applies damage, berserk
 * windows and kill bonuses. initUnit3D must run after parsing, since it reduces the polygon and
 * names the unit before any 3D object is made.
 */
using System;
using System.Collections;
using JsonFx.Json;
using UnityEngine;

public class Unit {

	public GameObject gameObject;
	public bool _bCreateDestroy;
	public bool _bShowLevelupFx;
	public bool _bShowLevelDownFx;

	public Unit upper;
	public Unit lower;

	/// <summary>
	/// Hit points; attack lowers them by the attacker's power.
	/// </summary>
	public SecureFloat HP = new SecureFloat(0);
	public SecureFloat HP_MAX = new SecureFloat(0);
	public float power = 1;
	/// <summary>
	/// Bounds saved before per-frame scaling: either the raw vertex bounds from
	/// OptimizeVerticesData or a bullet's rotated box.
	/// </summary>
	public float maxX_save = 0, minX_save = 0;
	public float maxY_save = 0, minY_save = 0;
	
	/// <summary>
	/// Collider box edges relative to X, Y, refreshed in setVariable.
	/// </summary>
	public float maxX = 0, minX = 0;
	public float maxY = 0, minY = 0;
	
	/// <summary>
	/// The list this unit lives in; destroy removes the unit from it by index.
	/// </summary>
	public Vector<Unit> group;
	/// <summary>
	/// Speed, size and arc each animate from element 0 toward element 1 by their Grow value. The
	/// Loop count is how many passes remain; a negative count never reaches zero, so that animation
	/// repeats forever.
	/// </summary>
	public int speedLoop = 0;
	public float speed = 0;
	public float[] speeds = new float[2];
	public float speedGrow = 1;
	public int sizeLoop = 0;
	public float[] sizes = new float[] { 1, 1 };
	public float size = 1;
	public float sizeGrow = 1;

	public int spin_ArcLoop = 0;
	public float spin_Arc = 0, spin_ArcGrow = 0;
	public float[] spin_Arcs = new float[2];

	public float X = 0, Y = 0;
	public Point pt = new Point(0, 0);
	public int lifeTime = -1;
	public string ID;
	public string ID_original;

	public string hashCode;

	public MyColor bgColor;
	public MyColor fgColor;

	public string name = "?";
	/// <summary>
	/// Outline vertices relative to the unit center. txs and tys hold the rotated, scaled screen
	/// copy, and rads and dists hold the polar form of each vertex.
	/// </summary>
	public int[] xs = new int[0];
	public int[] ys = new int[0];
	public int[] txs;
	public int[] tys;
	public float[] rads;
	public float[] dists;
	public Point[] tps = new Point[0];

	// RUN
	public bool bAttack;
	public bool destroyed;
	public Hashtable weaponTable;
	public Weapon[] weapons = new Weapon[0];
	public int weaponsTime = -1;
	/// <summary>
	/// Weapon sets cycled by setVariable, each kept for its weaponssTime frames. A weaponsTime of
	/// -1 never counts down, so the set never changes.
	/// </summary>
	public Weapon[][] weaponss = new Weapon[0][];
	public int[] weaponssTime = new int[0];
	public int weaponssIndex = 0;
	public bool hFlip = false, vFlip = false;
	/// <summary>
	/// Frames of hit blinking left; attack sets this to 3.
	/// </summary>
	public int blink = 0;
	public int alpha = -1;
	public int alphaCount = -1;

	// TYPE
	public bool bColliderAttack;
	public bool bColliderTarget;
	public bool bStriker;
	public bool bEnemy;
	public bool bBullet;

	public bool bAdditive = false;	// MY
	public bool bMultiply = false;	// MY
	
	public bool bCreate3DObject = true;

	public int trail = 0;
	public int berserkTime = 0;
	/// <summary>
	/// A random start from 0 to 39 spreads out the frames on which units show their stacked damage.
	/// </summary>
	private int cnt = UnityEngine.Random.Range(0,40);

	/// <summary>
	/// -1 while intact; Bullet counts explosion frames from 1.
	/// </summary>
	public float exp = -1;

	public bool _bFreezed;
	public int layer;

	// drawPri
	public static int GlobalZOrder = 0;
	public int zOrder;

	protected string strDestroy;

	public Unit2D unit2D;
	/// <summary>
	/// Damage collected until action shows it. attack adds only up to the HP the target had left.
	/// </summary>
	public float stackedDamage;
	public Vector3 attackedPos;

	public Unit() {
	}

	public void destroyIfEnemy() {
		if (bEnemy) {
			destroyed = true;
		}
	}

	public bool isOutScreen() {
        // The margins are 60 units above and below the play area and 10 units to the sides.
        return Y < -60 || Y > GameManager.gameRect.height + 60 || X < -10 || X > GameManager.gameRect.width + 10;
	}

	public void runDestroyScript() {
		if (GameManager.bGamePlaying) {
			if (strDestroy != null) {
				if (ScreenGame._ref != null) {
                    // The destroy script runs with a pt_add line at the unit's integer position
                    // placed in front of it.
                    ScreenGame._ref.makeParsing ("pt_add:" + ((int) X) + "," + ((int) Y) + "\n" + strDestroy);
				}
			}
		}
	}

	public void OptimizeVerticesData () {
		// xs and ys must be non-empty. An outline that does not have exactly 4 vertices is
		// replaced by its bounding rectangle, so (0,-10), (8,6), (-8,6) becomes x {8,8,-8,-8} and
		// y {6,-10,-10,6}. A 4-vertex outline is kept even if it is not rectangular.
		int[] xs = this.xs;
		int[] ys = this.ys;
		int maxX = xs [0], minX = xs [0];
		int maxY = ys [0], minY = ys [0];
		int xslen = Math.Min (xs.Length, ys.Length);
		for (int i = 1; i < xslen; ++i) {
			if (xs [i] > maxX) maxX = xs [i]; 
			if (xs [i] < minX) minX = xs [i]; 
			if (ys [i] > maxY) maxY = ys [i]; 
			if (ys [i] < minY) minY = ys [i];
		}
		minX_save = minX; minY_save = minY;
		maxX_save = maxX; maxY_save = maxY;
		
		// if hitting polygon is not 4 point rect
		if (this.xs.Length != 4) {
			this.xs = new int[]{ maxX, maxX, minX, minX };
			this.ys = new int[]{ maxY, minY, minY, maxY };
		}
	}

	public void makeHashName() {
		// Runs once per unit and appends a suffix to ID: fg then bg color, each as eight lowercase
		// hex digits, with zeros when unset. For example, fg 0xFF8000 and no bg give
		// _00ff8000_00000000. A MemberwiseClone copy keeps hashCode, so its ID is not suffixed
		// twice.
		if (hashCode == null) {
			hashCode = string.Empty;
			if (fgColor == null) {
				hashCode += "_00000000";
			} else {
				hashCode += "_" + fgColor.getRGB().ToString("X8").ToLower();
			}
			if (bgColor == null) {
				hashCode += "_00000000";
			} else {
				hashCode += "_" + bgColor.getRGB().ToString("X8").ToLower();
			}
			this.ID += hashCode;
		}
	}

	public void initUnit3D() {
		// Order matters here: the polygon is reduced and the ID suffixed before Unit2D.newUnit
		// receives the unit.
		OptimizeVerticesData ();
		makeHashName ();
		if (bCreate3DObject) Unit2D.newUnit(this);
	}

	public void attack(Unit unit) {

		// A target without bColliderTarget, or an attacker without bColliderAttack, logs its ID
		// and pauses the editor.
		if (!unit.bColliderTarget) {
			Debug.LogError(unit.ID);
			Debug.Break();
			return;
		}
		if (!bColliderAttack) {
			Debug.LogError(ID);
			Debug.Break();
			return;
		}
		// Targets above the top edge, not yet transformed (txs null), or in a berserk window are
		// not hit.
		if (unit.Y < 0 || unit.txs == null || unit.berserkTime > 0) {
			return;
		}

		// if unit and u intersect
		if (Intersect_AABB_AABB(unit)) {
			if (unit.HP > 0) {
				if (unit == GameManager.s.striker) {
					// Hitting the striker starts its berserk window, so the check above skips
					// further hits while berserkTime stays positive.
					GameManager.s.striker.berserkTime = (int) SaveData.BERSERKTIME;
				}
				bAttack = true;
				if (unit.bEnemy) GameManager.s.addDPS(power);

				if (unit.blink <= 0) {
					unit.blink = 3;
				}
				if (unit == GameManager.s.striker) {
					// The striker loses upgrades through totalDowngrade instead of losing HP.
					GameManager.s.striker.totalDowngrade();	// this is striker. attack to striker!!
				} else {
					if (GameManager.bGamePlaying &&  unit.bEnemy ) {
						// stackedDamage counts only what the HP could absorb. Power 30 on 12 HP
						// adds 12, while HP drops to -18 and is clamped to 0 below.
						float damage = (power > (float)unit.HP) ? (float)unit.HP : power;

                        unit.stackedDamage += damage;
                        unit.attackedPos = unit2D.vPos;
					}
					unit.HP.Value -= power;
				}
			}
			if (unit.HP <= 0) {
				// The destroyed check keeps the kill and its bonus from running twice.
				if (!unit.destroyed) {
					unit.HP.Value = 0;
					unit.destroyed = true;
					
					// if die by striker
					if (unit.bEnemy && GameManager.bGamePlaying && MyGlobal.bRealEndlessMode) {
						// Endless-mode kill bonus is HP_MAX times 2.2 times the stage bonus, so
						// 1000 HP at stageBonus 1 gives 2200.
						unit.effectDamageBonus ((int) (((float) unit.HP_MAX * 2.2f) * ScreenGame._ref.stageBonus));
					}
				}
			}
		}
	}

	public void effectDamage() {
		// Only the boss shows a damage number, but the stack is cleared for every unit.
		if (unit2D != null) {
			Vector3 vPos = unit2D.vPos;
			vPos.z = -900;
			if (this == GameManager.s.boss) {
				FxNumber.PlayEffect(MyGlobal.s.colorDamage, vPos, ((int)stackedDamage).ToString(), 20, 2, 50, 30);
			}
		}
		stackedDamage = 0;
	}
	
	public void effectDamageBonus( int bonus ) {
		// Example: 2200 becomes 11, so one 8-mark and three 1-marks; values under 200 still show
		// one mark.
		bonus /= 200;
		if(bonus<1)
			bonus=1;
		int marks64 = bonus / 64;
		// The three counts are a place-value split in base 8, so the marks add up to the bonus.
		int marks8 = (bonus % 64) / 8;
		int marks1 = bonus % 8;
		if (unit2D != null) {
			Vector3 vPos = unit2D.vPos;
			vPos.z = -900;
			int cnt = 3;
			for (int i = 0; i < marks64; i++) {
				// The fifth argument rises by 0.1 per mark, starting at 0.4; this local cnt hides
				// the field of the same name.
				FxKillMark.PlayEffect(Color.white, vPos, null, 80, ++cnt*0.1f, 0, 160+marks64/2,64,2);
			}
			for (int i = 0; i < marks8; i++) {
				FxKillMark.PlayEffect(Color.white, vPos, null, 40, ++cnt*0.1f, 0, 80+marks8/2,8,1);
			}
			for (int i = 0; i < marks1; i++) {
				FxKillMark.PlayEffect(Color.red, vPos, null, 25, ++cnt*0.1f, 0, 50+marks1/2,1,0);
			}
		}
		stackedDamage = 0;
	}
    
    // set setting datas
	public void parseCommonUnitSetting( string key , string value ) {
        try {
            // Any parse error is swallowed and leaves that field unchanged. Range keys need at
            // least four comma fields (start, end, grow, loop); shorter values are ignored.
            if (key.Equals ("xs")) {
                xs = StringUtil.getInts (value, ",");
            } else if (key.Equals ("ys")) {
                ys = StringUtil.getInts (value, ",");
            } else if (key.Equals ("bgcolor")) {
                // Colors are read as hexadecimal integers.
                bgColor = new MyColor (Convert.ToInt32 (value, 16));
            } else if (key.Equals ("fgcolor")) {
                fgColor = new MyColor (Convert.ToInt32 (value, 16));
            } else if (key.Equals ("arc")) {
                // , ,1,5
                string[] fields = StringUtil.getStrings (value, ",");
                if (fields.Length >= 4) {
                    // Arc ends are given in degrees and stored in radians.
                    spin_Arcs [0] = MathUtil.toRadian ((float)Convert.ToDouble (fields [0]));
                    spin_Arcs [1] = MathUtil.toRadian ((float)Convert.ToDouble (fields [1]));
                    if (bEnemy)
                        spin_ArcGrow = (float)Convert.ToDouble (fields [2]);
                    else
                        spin_ArcGrow = (float)Convert.ToDouble (fields [2]);
                    spin_ArcLoop = Convert.ToInt32 (fields [3]);
                }
            } else if (key.Equals ("speed")) {
                // , ,1,5
                string[] fields = StringUtil.getStrings (value, ",");
                if (fields.Length >= 4) {
                    if (bEnemy) {
                        // Enemy speeds are scaled by SaveData.speedUPFactor; ally speeds are used
                        // as written.
                        speeds [0] = (float)(Convert.ToDouble (fields [0]) * SaveData.speedUPFactor);
                        speeds [1] = (float)(Convert.ToDouble (fields [1]) * SaveData.speedUPFactor);
                    } else {
                        speeds [0] = (float)Convert.ToDouble (fields [0]);
                        speeds [1] = (float)Convert.ToDouble (fields [1]);
                    }

                    speedGrow = (float)Convert.ToDouble (fields [2]);
                    speedLoop = Convert.ToInt32 (fields [3]);
                }
            } else if (key.Equals ("size")) {
                // , ,1,5
                string[] fields = StringUtil.getStrings (value, ",");
                if (fields.Length >= 4) {
                    sizes [0] = (float)Convert.ToDouble (fields [0]);
                    sizes [1] = (float)Convert.ToDouble (fields [1]);
                    sizeGrow = (float)Convert.ToDouble (fields [2]);
                    sizeLoop = Convert.ToInt32 (fields [3]);
                }
            } else if (key.Equals ("name")) {
                this.name = Strings.getByName (value);
            } else if (key.Equals ("shader")) {
                if (value.Equals ("additive")) {
                    this.bAdditive = true;
                } else if (value.Equals ("multiply")) {
                    this.bMultiply = true;
                }
            }
        } catch (Exception) {
        }
    }

	//returns whether the AABB intersects another AABB
	//Only use this for collision detection!!!!
	bool Intersect_AABB_AABB( Unit unit ) {
		// The boxes are disjoint only when they are separated on an axis, so touching edges count
		// as a hit.
		if (X + minX > unit.X + unit.maxX || X + maxX < unit.X + unit.minX) return false;
		if (Y + minY > unit.Y + unit.maxY || Y + maxY < unit.Y + unit.minY) return false;
		return true;
	}

	virtual public void action( Graphics g ) {
		GlobalZOrder++;
		zOrder = GlobalZOrder;
		// While damage is stacked, it is shown once cnt passes 40, which takes 41 frames when
		// starting from 0.
		if (stackedDamage > 1) {
			cnt ++ ;
			if (cnt > 40) {
				cnt = 0;
				effectDamage();
			}
		}
		move();
		setVariable();
		paint(g);
	}

	protected void setVariableLifeSizeSpeed() {
		// = lifeTime =============================================
		// lifetime
		if (lifeTime > 0) {
			lifeTime--;
		}
		if (lifeTime == 0) {
			destroyed = true;
		}

		// = speed =============================================
		if (speedLoop < 0 || speedLoop > 0) {
			if (speeds[0] < speeds[1]) {
				if (speedGrow > 1) {
					speed *= speedGrow;
				}
				if (speed > speeds[1]) {
					if (speedLoop != 1) {
						speed = speeds[0];
					} else {
						speed = speeds[1];
					}
					speedLoop--;
				}
			} else if (speeds[0] > speeds[1]) {
				if (speedGrow < 1) {
					speed *= speedGrow;
				}
				if (speed < speeds[1]) {
					if (speedLoop != 1) {
						speed = speeds[0];
					} else {
						speed = speeds[1];
					}
					speedLoop--;
				}
			}
		}
		
		// = arc =============================================
		if (spin_ArcLoop < 0 || spin_ArcLoop > 0) {
			// The arc adds spin_ArcGrow until it passes the end. A span of 2π or more restarts
			// from the start, while a shorter span swaps the ends so the next pass runs back; for
			// example, 0..90° sweeps up and then down. The swap changes spin_Arcs itself.
			if (spin_Arcs[0] < spin_Arcs[1]) {
				spin_Arc += spin_ArcGrow;
				if (spin_Arc > spin_Arcs[1]) {
					if (spin_ArcLoop == 1) {
						spin_Arc = spin_Arcs[1];
					} else if (Math.Abs(spin_Arcs[0] - spin_Arcs[1]) >= Math.PI * 2) {
						spin_Arc = spin_Arcs[0];
					} else {
						float temp = spin_Arcs[0];
						spin_Arcs[0] = spin_Arcs[1];
						spin_Arcs[1] = temp;
						spin_Arc = spin_Arcs[0];
					}
					spin_ArcLoop--;
				}
			} else if (spin_Arcs[0] > spin_Arcs[1]) {
				spin_Arc -= spin_ArcGrow;
				if (spin_Arc < spin_Arcs[1]) {
					if (spin_ArcLoop == 1) {
						spin_Arc = spin_Arcs[1];
					} else if (Math.Abs(spin_Arcs[0] - spin_Arcs[1]) >= Math.PI * 2) {
						spin_Arc = spin_Arcs[0];
					} else {
						float temp = spin_Arcs[0];
						spin_Arcs[0] = spin_Arcs[1];
						spin_Arcs[1] = temp;
						spin_Arc = spin_Arcs[0];
					}
					spin_ArcLoop--;
				}
			}
		}
		
		// = size =============================================
		if (sizeLoop < 0 || sizeLoop > 0) {
			// Size multiplies by sizeGrow in both directions, so shrinking needs sizeGrow < 1.
			if (sizes[0] < sizes[1]) {
				size *= sizeGrow;
				if (size > sizes[1]) {
					if (sizeLoop != 1) {
						size = sizes[0];
					} else {
						size = sizes[1];
					}
					sizeLoop--;
				}
			} else if (sizes[0] > sizes[1]) {
				size *= sizeGrow;
				if (size < sizes[1]) {
					if (sizeLoop != 1) {
						size = sizes[0];
					} else {
						size = sizes[1];
					}
					sizeLoop--;
				}
			}
		}
		// Size is kept positive with a floor of 0.01.
		if (size <= 0) {
			size = 0.01f;
		}

		// The polar cache is built once and sized by xs, so xs must already be final. x = 0 is
		// handled separately to avoid dividing by zero: (0, -5) gives angle -π/2 and distance 5.
		if (txs == null) {
			txs = new int[this.xs.Length];
			tys = new int[this.xs.Length];
			rads = new float[this.xs.Length];
			dists = new float[this.xs.Length];
			for (int i = 0; i < this.rads.Length; i++) {
                if (xs[i] == 0)
                {
                    if (ys[i] > 0)
                        rads[i] = (float)(System.Math.PI / 2);
                    else
                        rads[i] = -(float)(System.Math.PI / 2);
                }
                else
				    rads[i] = (float)System.Math.Atan((float)ys[i] / (float)this.xs[i]);
				dists[i] = (float)System.Math.Sqrt((this.xs[i] * this.xs[i]) + (this.ys[i] * this.ys[i]));
			}
		}
	}
	virtual public void setVariable() {
		// = blink =============================================
		if (blink > 0) {
			blink--;
		}
		
		// = weapons =============================================
		if (weaponsTime > 0) {
			weaponsTime--;
		}
		// When the current set's time runs out, the next set is loaded with its duration, wrapping
		// back to 0 after the last.
		if (weaponsTime == 0) {
			weaponssIndex++;
			if (weaponssIndex == weaponss.Length) {
				weaponssIndex = 0;
			}
			weapons = weaponss[weaponssIndex];
			weaponsTime = weaponssTime[weaponssIndex];
		}
		
		// = calcs ============================================
		pt.X = (int) X;
		pt.Y = (int) Y;
		setVariableLifeSizeSpeed ();
		// Needs txs, which setVariableLifeSizeSpeed allocates just above.
		OldClipArt.getRotatedPolygon(rads, dists, xs, ys, txs, tys, (int) X, (int) Y, spin_Arc, size, hFlip, vFlip);

		// = get collider area ============================================
		maxX = txs[0];
		minX = txs[0];
		maxY = tys[0];
		minY = tys[0];

		int len = Math.Min(txs.Length, tys.Length);
		for (int i = 1; i < len; ++i) {
			if (txs[i] > maxX) maxX = txs[i]; 
			if (txs[i] < minX) minX = txs[i]; 
			if (tys[i] > maxY) maxY = tys[i]; 
			if (tys[i] < minY) minY = tys[i];
		}
		// The box is made relative to X, Y and shrunk to 90% of its width and 50% of its height,
		// so extents -20..20 by -10..10 become -18..18 by -5..5.
		maxX -= X; maxY -= Y;
		minX -= X; minY -= Y;
		maxX *= 0.9f; minX *= 0.9f;
		maxY *= 0.5f; minY *= 0.5f;
	}
	virtual public void move() {
	}

	virtual public void destroy( int idx ) {
		destroyed = true;
		// idx must be this unit's position in group.
		group.removeElementAt(idx);
	}

	virtual public void fire() {
		// In select mode only non-enemy units fire.
		if (ScreenGame._ref != null && ScreenGame._ref._bSelectMode) {
			if (bEnemy) return;
		}
		// A single weapon fires at the center, and several are spread evenly from X - maxX to X +
		// maxX. For example, three weapons with maxX 10 fire at X - 10, X and X + 10; with no
		// weapons, nothing fires.
		if (this.weapons.Length == 1) {
			weapons[0].fire((int) X, (int) Y);
		} else {
			float max = maxX;
			for (int i = 0; i < this.weapons.Length; i++) {
				weapons[i].fire((int) (X - max + max * 2 / (weapons.Length - 1) * i), (int) Y);
			}
		}
	}

	virtual public void paint( Graphics g ) {
		if (destroyed) {
			return;
		}

		// alpha
		alphaCount--;
		// alphaCount counts down and reloads from alpha when it drops below 0.
		if (alphaCount < 0) {
			alphaCount = alpha;
		}
	}
}
