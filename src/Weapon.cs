/*
 * Fires a unit's bullets in bursts. The constructor reads a block of key:value lines from the
 * caller's tokenizer up to a lone '}'. fire, called once per frame, first waits out firedelay,
 * then emits one bullet per call for minlength calls, then rests for firegap calls. Non-ally
 * weapons have their delay and gap divided by SaveData.speedUPFactor. Units take their copies
 * through cloneWeapon.
 */
using System;
using UnityEngine;

public class Weapon
{
	public int firegap2;

	public int firedelay;

	public int minlength2;

	public int spreadGap;

	public int type;

	public bool isAlly;

	public Bullet bullet;

	private string parentID;

	private string ID;

	public int firegap = 1;

	public int minlength = 1;

	public Weapon(string parentID, string ID, StringTokenizer st, bool isAlly)
	{
		this.parentID = parentID;
		this.ID = ID;
		this.isAlly = isAlly;
		string line = string.Empty;
		string key = string.Empty;
		string value = string.Empty;
		while (st.hasMoreTokens())
		{
			line = st.nextToken();
			// A lone } ends the block and leaves the tokenizer just after it for the caller.
			if (line.Equals("}"))
			{
				break;
			}
			int colon = line.IndexOf(":");
			if (colon == -1)
			{
				continue;
			}
			key = line.Substring(0, colon);
			value = line.Substring(colon + 1);
			if (key.Equals("type"))
			{
				this.type = Convert.ToInt32(value);
			}
			else if (key.Equals("firedelay"))
			{
				if (isAlly)
				{
					this.firedelay = Convert.ToInt32(value);
				}
				else
				{
					// Enemy timing shrinks with the speed factor, so 30 frames at factor 1.5
					// becomes 20.
					this.firedelay = (int)(Convert.ToInt32(value) / SaveData.speedUPFactor);
				}
			}
			else if (key.Equals("firegap"))
			{
				if (isAlly)
				{
					this.firegap = Convert.ToInt32(value);
				}
				else
				{
					this.firegap = (int)(Convert.ToInt32(value) / SaveData.speedUPFactor);
				}
			}
			else if (key.Equals("minlength"))
			{
				this.minlength = Convert.ToInt32(value);
				if (this.minlength < 1)
				{
					this.minlength = 1;
				}
				// minlength2 is the number of shots left in the current burst, starting full.
				this.minlength2 = this.minlength;
			}
			else if (key.Equals("spreadgap"))
			{
				this.spreadGap = Convert.ToInt32(value);
			}
			else if (key.Equals("bullet"))
			{
				// The bullet parses its own lines from the same tokenizer.
				this.bullet = new Bullet(parentID + "_" + ID, st, isAlly);
			}
		}
	}

	public void fire(int X, int Y)
	{
		if (this.firedelay > 0)
		{
			this.firedelay--;
			return;
		}
		// Trace with minlength 3 and firegap 2: after the delay, three calls fire. The next two
		// calls count firegap2 up, a third resets the burst, and the cycle repeats.
		if (this.minlength2 > 0)
		{
			this.minlength2--;
		}
		else
		{
			if (this.firegap2 < this.firegap)
			{
				this.firegap2++;
				return;
			}
			this.firegap2 = 0;
			this.minlength2 = this.minlength;
			return;
		}
		Point point = null;
		bool stick = false;
		// Type 0 shoots 50 units ahead (up for allies, down for enemies), jittered horizontally
		// across spreadGap. Type 1 aims at the enemy or the striker. Type 2 passes the target's
		// own pt with stick set. Other types fire nothing.
		switch (this.type)
		{
		case 0:
			if (this.isAlly)
			{
				point = new Point(X - this.spreadGap / 2 + (int)(MathUtil.random() * this.spreadGap), Y - 50);
			}
			else
			{
				point = new Point(X - this.spreadGap / 2 + (int)(MathUtil.random() * this.spreadGap), Y + 50);
			}
			break;
		case 1:
			if (this.isAlly)
			{
				if (GameManager.s.enemy != null)
				{
					point = new Point(GameManager.s.enemy.pt.X - this.spreadGap / 2 + (int)(MathUtil.random() * this.spreadGap), GameManager.s.enemy.pt.Y);
				}
				else
				{
					point = new Point(X - this.spreadGap / 2 + (int)(MathUtil.random() * this.spreadGap), Y - 50);
				}
			}
			else
			{
				point = new Point(GameManager.s.striker.pt.X - this.spreadGap / 2 + (int)(MathUtil.random() * this.spreadGap), GameManager.s.striker.pt.Y);
			}
			break;
		case 2:
			stick = true;
			if (this.isAlly)
			{
				if (GameManager.s.enemy != null)
				{
					point = GameManager.s.enemy.pt;
				}
				else
				{
					point = new Point(X - this.spreadGap / 2 + (int)(MathUtil.random() * this.spreadGap), Y - 50);
				}
			}
			else
			{
				point = GameManager.s.striker.pt;
			}
			break;
		}
		if (point != null && this.bullet != null)
		{
			this.bullet.clone(X, Y, point, stick);
		}
	}

	public Weapon cloneWeapon()
	{
		try
		{
			// Makes a shallow copy: the counters are copied, while bullet is shared by reference.
			return (Weapon)base.MemberwiseClone();
		}
		catch (Exception ex)
		{
			Debug.Log(ex.StackTrace);
		}
		return null;
	}
}
