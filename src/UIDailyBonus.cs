/*
 * Daily bonus button: it closes the window, and while fewer than 10 bonuses have been claimed, it
 * draws a weighted random reward, pays it as gems or gold, and stores the claim day and count.
 */
using UnityEngine;

public class UIDailyBonus : UI 
{
	void OnBtnBonus()
	{
		close();

		if( SaveData.dailyBonusCnt < 10 )
		{
			// Out of 1800: 0–99 gives item 90000001, 100–199 gives 1000, 200–399 gives 500,
			// 400–799 gives 250, and 800–1799 gives 100.
			int rnd = Random.Range(0 , 1800);


            int item = 0;

            if (rnd < 100)
            {
                item = 90000001;
            }
            else if (rnd < 200)
            {
                item = 1000;
            }
            else if (rnd < 400)
            {
                item = 500;
            }
            else if (rnd < 800)
            {
                item = 250;
            }
            else
            {
                item = 100;
            }

            // Gem items credit getDiamondPrice(item) gems; any other item value is paid directly
            // as that much gold.
            if (SaveData.isDiamond(item) == true)
            {
                SaveData.gems += SaveData.getDiamondPrice(item);

                UIMsgBox.show(string.Format(Strings.s.reward_is_given, Strings.s.icon_gem + SaveData.getDiamondPrice(item).ToString("n0")), UIMsgBox.TYPE.REWARD, (UIMsgBox.BTN btn) =>
                {
                }, 3);
            }
            else
            {
                SaveData.money += item;

                UIMsgBox.show(string.Format(Strings.s.reward_is_given, Strings.s.icon_gold + item.ToString("n0")), UIMsgBox.TYPE.REWARD, (UIMsgBox.BTN btn) =>
                {
                }, 3);
            }

			// The claim is stored as a day number derived from the current time in seconds, and
			// the claim count goes up by one.
			SaveData.dailyBonusGetDay = MyGlobal.getSec2Day( MyGlobal.getCurrentTimeSec() );
			++SaveData.dailyBonusCnt;
			SaveData.save();
		}
	}
}
