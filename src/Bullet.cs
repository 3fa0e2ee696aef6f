/*
 * Projectile behavior. A Bullet built from a definition block acts as a template, and clone copies
 * it into the ally or enemy bullet list for each shot. Each frame Unit.action calls move,
 * setVariable and paint in that order: move steers toward an optional target point, setVariable
 * fixes the collider once and then rescales it, and paint reacts to hits that Unit.attack flags. A
 * hit can start an explosion, counted in exp, during which movement stops and the collider grows
 * until expTime frames pass.
 */
using System;
using UnityEngine;

public class Bullet : Unit {
	/// <summary>
	/// Target point. It is cleared once the bullet is within one speed step of it on both axes, and
	/// after that the bullet keeps its last heading.
	/// </summary>
	Point dp;

	/// <summary>
	/// Hit reaction in paint: 0 explodes, 1 only plays a sound, and 2 also slows the bullet to a
	/// fifth of its speed for the next move.
	/// </summary>
	internal int type;
	/// <summary>
	/// Facing rule in move: 0 turns the sprite along the flight direction, and 1 turns it toward
	/// the striker.
	/// </summary>
	int movetype;
	/// <summary>
	/// Length of (a, b), used to normalize each step. It starts at 1, so the division stays finite
	/// before any aim.
	/// </summary>
	float diagonal = 1;
	public bool bGuide;

	bool bFirstMove;
	/// <summary>
	/// Heading vector. b is positive upward because move subtracts its share from Y.
	/// </summary>
	float a, b;
	bool bRotated = false;

	float xAdd = 0, yAdd = 0;
	float old_Spin_Arc;
	
	public int expTime = 10;

	public Bullet( string ID, StringTokenizer st, bool isAlly ) {
		// set all
		this.bEnemy = !isAlly;
		this.bBullet = true;
		this.bColliderAttack = true;
		this.bCreate3DObject = false;

		this.ID = ID;
		this.power = 0;
		if (isAlly) {
			group = GameManager.s.allyBulletVector;
		} else {
			group = GameManager.s.enemyBulletVector;
		}

		// set setting
		string line = string.Empty;
		string key = string.Empty;
		string value = string.Empty;
		while (st.hasMoreTokens()) {
			line = st.nextToken();
			if (line.Equals("}")) break;
			// Lines without a colon are skipped, and the block ends at the first } token.
			int colon = line.IndexOf(":");
			if (colon != -1) {
				key = line.Substring(0, colon);
				value = line.Substring(colon + 1);
			} else {
				continue;
			}
			if (key.Equals("exptime")) {
				expTime = Convert.ToInt32(value);
			} else if (key.Equals("type")) {
				type = Convert.ToInt32(value);
			} else if (key.Equals("movetype")) {
				movetype = Convert.ToInt32(value);
			} else if (key.Equals("power")) {
				power = (float)Convert.ToDouble(value) * 1.05f;
			} else if (key.Equals("trail")) {
				trail = Convert.ToInt32(value);
			} else if (key.Equals("life")) {
				lifeTime = Convert.ToInt32(value);
			} else {
				parseCommonUnitSetting(key, value);
			}
		}
		
		// set speed/size/arc
		this.speed = this.speeds[0];
		// Each animated value starts at the first end of its range.
		this.size = this.sizes[0];
		this.spin_Arc = this.spin_Arcs[0];
		// bCreate3DObject is false here, so the template gets its hash name but no 3D object;
		// clone creates one for each copy.
		initUnit3D ();
	}

	override public void action( Graphics g ) {
		base.action(g);
		if (this.bEnemy) {
			// Raises an enemy bullet by 100 over the zOrder that base.action just assigned.
			zOrder += 100;
		}
	}

	override public void destroy( int idx ) {
		group.removeElementAt(idx);
	}
	
	void soundAttack() {
		// The sound follows the current striker's index, whichever side fired.
		int idx = GameManager.s.striker.strikerInfo.idx;
		Sounds.s.playEffect(Sounds.s.shipAttack[idx], 1);
	}

    override public void paint(Graphics g) {
		// This is reset every frame, so a type 2 slow lasts only for the move that follows this
		// paint.
		_bFreezed = false;
		if (bAttack) {
			bAttack = false;
			switch (type) {
			case 0:
				// Only the first hit starts the explosion; later hits during it play no sound.
				if (exp < 0) {
					exp = 1;
					soundAttack();
				}
				break;
			case 1:
				soundAttack();
				break;
			case 2:
				soundAttack();
				_bFreezed = true;
				break;
			}
		}
		if (exp > 0) {
			if (exp == 1) {
				// On the first explosion frame the box becomes a square with half-side (width +
				// height) / 4. For example, 20 by 12 gives 8, which becomes 8.6 after this frame's
				// growth.
				maxY = maxX = (maxX - minX + maxY - minY) / 4;
			}
			exp++;
			// With expTime 10, exp runs from 2 through 11 and the bullet is destroyed on the tenth
			// paint.
			if (exp > expTime) {
				destroyed = true;
			}
			// The box grows by 0.6 per frame and stays centered on the bullet.
			maxX += 0.6f;
			minX = -maxX;
			maxY = maxX;
			minY = -maxX;
		}
	}

	override public void setVariable() {
		// if exploding, not move/rotate/scale/collide
		if (exp < 0) {
			setVariableLifeSizeSpeed();
			pt.X = (int) X;
			pt.Y = (int) Y;
			
			// 최초 1회만 계산한다.
			if (!bRotated) {
				// The rotated polygon is computed once, at scale 1 and the spin_Arc of that
				// moment, so later spin changes do not turn the collider.
				OldClipArt.getRotatedPolygon(rads, dists, xs, ys, txs, tys, (int) X, (int) Y, spin_Arc, 1, hFlip, vFlip);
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
				// Bullets set bColliderAttack in the constructor, so this shrink applies only if
				// the flag was cleared. It trims a quarter of the height from each end, so a box
				// 40 tall becomes 20.
				if (!bColliderAttack) {
					// 적들은 좌표 2개 없다고 치고 collider
					int dmod = (int) Math.Abs(maxY - minY) / 4;
					minY += dmod;
					maxY -= dmod;
				}
				// Bounds are stored relative to X, Y so they follow the bullet.
				maxX -= X; maxY -= Y;
				minX -= X; minY -= Y;
				maxX_save = maxX;
				minX_save = minX;
				maxY_save = maxY;
				minY_save = minY;
				bRotated = true;
			}
			// Each frame the saved box is rescaled by 85% of the current size.
			float ssize = size * 0.85f;
			maxX = maxX_save * ssize;
			minX = minX_save * ssize;
			maxY = maxY_save * ssize;
			minY = minY_save * ssize;
		}	// if not explozing, setVariable.
	}

	override public void move() {
		// if exploding, no move.
		if (exp > 0) {
			return;
		}
		if (isOutScreen()) {
			destroyed = true; return;
		}
			

		// decide next moving a,b
		if (dp != null) {
			// Within one speed step on both axes the target is dropped, and a, b keep their last
			// values.
			if (Math.Abs(dp.X - X) < speed && Math.Abs(dp.Y - Y) < speed) {
				dp = null;
			} else if (bFirstMove) {
				if (bGuide) {
					// A guided bullet launches straight up and bends toward the target over later
					// frames.
					a = 0; b = 100;
				} else {
					a = dp.X - X;
					b = -dp.Y + Y;
				}
				diagonal = (float) Math.Sqrt(Math.Pow(a,2) + Math.Pow(b,2));
			} else if (bGuide) {
				float tmpa = dp.X - X;
				float tmpb = -dp.Y + Y;
				// Blends 90% of the old heading with 10% toward the target. For example, heading
				// (0, 100) with target offset (100, 0) gives (10, 90).
				a = a * .9f + tmpa * .1f;
				b = b * .9f + tmpb * .1f;
				diagonal = (float) Math.Sqrt(Math.Pow(a,2) + Math.Pow(b,2));
			}
		}

		if (_bFreezed) {
			// A frozen bullet moves at 20% speed. The step length equals speed because (a, b) is
			// divided by its own length.
			xAdd = a * (speed * 0.2f) / diagonal;
			yAdd = b * (speed * 0.2f) / diagonal;
		} else {
			xAdd = a * speed / diagonal;
			yAdd = b * speed / diagonal;
		}
		X += xAdd;
		Y -= yAdd;

		// Moving
		switch (movetype) {
		case 0 :
			if (dp != null) {
				if (bFirstMove || bGuide) {
					float rad = 0;
					// Takes the angle of (a, b) from the x axis and moves it into the left half
					// when a is negative. It then wraps the angle to 0..2π and turns it so that
					// straight up is 0. For example, a = 0, b = 100 gives π/2 - π/2 = 0, and a =
					// 0, b = -100 gives π.
					if (a >= 0)
						rad = (float) Math.Atan(b / a);
					else
						rad = (float) (Math.Atan(b / a) + Math.PI);
					if (rad < 0) rad = (float) ((Math.PI*2) + rad);
					rad = (float)(rad - (Math.PI / 2));
					rad += spin_Arcs[0];
					spin_Arc = rad;
				}
			}
			break;
		case 1 :
			float a1 = GameManager.s.striker.X - X;
			float b2 = -GameManager.s.striker.Y + Y;
			// When the striker is straight above or below, a1 is 0 and the previous facing is
			// kept.
			if (a1 != 0) {
				if (a1 >= 0) {
					spin_Arc = (float) Math.Atan(b2 / a1);
				} else {
					spin_Arc = (float) (Math.Atan(b2 / a1) + Math.PI);
				}
				if (spin_Arc < 0) spin_Arc = (float) ((Math.PI * 2) + spin_Arc);
				// An angle of exactly 0 falls back to the last facing.
				if (spin_Arc > 0 && spin_Arc < Math.PI * 2) { 
					spin_Arc -= (float)(Math.PI / 2);
					spin_Arc -= spin_Arcs[1];
				} else {
					spin_Arc = old_Spin_Arc;
				}
				old_Spin_Arc = spin_Arc;
			}
			break;
		}
		// Cleared after the first move, so the initial aim happens once per clone.
		bFirstMove = false;
	}
	
	public void clone(int X, int Y, Point dp, bool bGuide) {
		try {
			// MemberwiseClone is shallow, so arrays such as speeds, sizes, xs and spin_Arcs stay
			// shared with the template.
			Bullet bu = (Bullet)this.MemberwiseClone();
			bu.X = X;
			bu.Y = Y;
			bu.pt = new Point(X, Y);
			bu.dp = dp;
			bu.bFirstMove = true;
			bu.bGuide = bGuide;
			if (bu.bEnemy) {
				if (GameManager.bGamePlaying) {
					Sounds.s.playEffect(Sounds.s.ENEMY_FIRE, 1);
				}
			}
			// The clone joins the constructor's group before its 3D object exists. An exception
			// after this line is only logged and leaves the clone in the group.
			group.addElement(bu);
			bu.bCreate3DObject = true;
			bu.initUnit3D();
		} catch (Exception e) {
			Debug.Log(e.StackTrace);
		}
	}
}
