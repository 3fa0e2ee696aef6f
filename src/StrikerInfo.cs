/// <summary>
/// Saved state of one ship: its level (-1 = not bought, 0 = bought) and its charge end time.
/// </summary>
public class StrikerInfo
{
	// 출격 후 충전 시간 (초)
	public const int CHARGE_TIME_SEC = 600;

	public int idx;
	public int level;
	public int levelMAX;
	public int price;
	public long chargeEndTimeSec;

	public StrikerInfo(int idx, int level)
	{
		this.idx = idx;
		this.level = level;
		// levelMAX is set again from the ship's weapon levels when the ship is loaded.
		this.levelMAX = SaveData.prices[idx].Length - 1;
		this.price = SaveData.getPrice(idx, 0);
	}

	public bool isPurchased()
	{
		return level >= 0;
	}

	public bool isMaxLevel()
	{
		return level >= levelMAX;
	}

	public void setChargeEndTime()
	{
		chargeEndTimeSec = MyGlobal.getCurrentTimeSec() + CHARGE_TIME_SEC;
	}

	public void clearChargeEndTime()
	{
		chargeEndTimeSec = 0;
	}
}
