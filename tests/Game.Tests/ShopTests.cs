/*
 * Walks the hangar, shop, store and daily bonus through the scene's own handlers, and checks gold,
 * gems, bombs and ship levels in memory and after a reload. Hangar and Shop boot a player past the
 * tutorial and open a panel; Ok presses whichever OK the message box shows; Reload shows what was
 * saved. Only with BehindExpiry do confirms go on to their purchase, and the first test shows what
 * happens without it.
 */
using UnityEngine;
using Xunit;

/// <summary>Hangar (ship select, bombs), shop, store purchases and the daily bonus.</summary>
public class ShopTests
{
	static void Click(Component panel, string method)
	{
		// The panel's own object is passed as the argument, as a button would send it.
		panel.gameObject.SendMessage(method, panel.gameObject);	// as its UIButtonMessage sends it
	}

	// Test setup only: the expiry day moves far ahead, so a confirm shows its own message and OK runs its callback.
	static void BehindExpiry()
	{
		// The first test shows that without this a confirm shows "Date Expired!" and its OK only
		// quits.
		UIMsgBox.s.expireTicksDate = int.MaxValue;
	}

	static void Ok()
	{
		UIMsgBox b = UIMsgBox.s;
		// A two-button box shows _OK1 and a one-button box _OK; whichever is active is pressed.
		UIButtonMessage ok = b._OK1.gameObject.activeInHierarchy ? b._OK1 : b._OK;
		Assert.True(ok.gameObject.activeInHierarchy);
		ok.OnClick();
	}

	/// <summary>Main menu → campaign → first stage → ship select, the tutorial done.</summary>
	static UISelect Hangar()
	{
		Play.BootPastTutorial();
		SaveData.tutorial = 6;
		// Today's bonus counts as taken, so the bonus panel stays shut unless a test moves this
		// day back.
		SaveData.dailyBonusGetDay = MyGlobal.getSec2Day(MyGlobal.getCurrentTimeSec());
		Click(UIManager.s.uiMainMenu, "OnBtnCampaign");
		Click(UIManager.s.uiStage, "OnBtnStage_0_0");
		Play.Frames(3);
		Assert.True(UIManager.s.uiSelect.gameObject.activeInHierarchy);
		return UIManager.s.uiSelect;
	}

	/// <summary>Main menu → info page → shop.</summary>
	static UIShop Shop()
	{
		Play.BootPastTutorial();
		Click(UIManager.s.uiMainMenu, "OnBtnInfo");
		Click(UIManager.s.uiInfo, "OnBtnStore");
		Assert.True(UIManager.s.uiShop.gameObject.activeInHierarchy);
		BehindExpiry();
		return UIManager.s.uiShop;
	}

	static void Reload()
	{
		// -1 can't be a saved value, so whatever load gives back came from the file.
		SaveData.money = SaveData.gems = -1;
		SaveData.load();
	}

	[Fact]
	public void WithTheExpiryCheckInForceAConfirmOnlyQuits()
	{
		UISelect ui = Hangar();
		SaveData.money = 5000;
		Click(ui, "OnBtnUpgrade");
		Assert.Equal("Date Expired!", UIMsgBox.s._label.text);
		Ok();
		Assert.True(EngineLoop.QuitRequested);
		Assert.Equal(0, SaveData.strikerInfos[0].level);
		// The quit path buys nothing and takes no gold.
		Assert.Equal(5000, SaveData.money);
	}

	[Fact]
	public void BuyingAShipTakesItsPriceAndSavesIt()
	{
		UISelect ui = Hangar();
		BehindExpiry();
		SaveData.money = 2500;
		ui.OnBtnSelect(ui._selectButtons[1].gameObject);
		Assert.Equal("Bomber is not yours yet. Buy it for G 2,000?", UIMsgBox.s._label.text);
		Ok();
		Assert.Equal(0, SaveData.strikerInfos[1].level);
		// Ship 1 costs G 2,000: 2500 - 2000 = 500.
		Assert.Equal(500, SaveData.money);
		SaveData.strikerInfos[1].level = -1;
		Reload();
		Assert.Equal(0, SaveData.strikerInfos[1].level);
		Assert.Equal(500, SaveData.money);
	}

	[Fact]
	public void UpgradingRaisesTheLevelToTheMaxAndNoFurther()
	{
		UISelect ui = Hangar();
		BehindExpiry();
		SaveData.money = 10000;
		for(int i = 0; i < 4; i++) {
			Click(ui, "OnBtnUpgrade");
			Ok();
		}
		Assert.Equal(4, SaveData.strikerInfos[0].level);
		// The four levels cost 500, 1,000, 2,000 and 4,000, which leaves 10,000 - 7,500 = 2,500.
		Assert.Equal(10000 - 500 - 1000 - 2000 - 4000, SaveData.money);
		Assert.False(ui._btnUpgrade.isEnabled);
		Assert.Equal("MAX", ui._labelUpgradePrice.text);

		Click(ui, "OnBtnUpgrade");
		// A fifth upgrade only shows this message and takes no gold.
		Assert.Equal("This ship is already at the max level.", UIMsgBox.s._label.text);
		Assert.Equal(4, SaveData.strikerInfos[0].level);
		Assert.Equal(2500, SaveData.money);
	}

	[Fact]
	public void ChargingBombsPaysAHundredGoldEach()
	{
		UISelect ui = Hangar();
		SaveData.money = 1000;
		Click(ui, "OnBtnSideWeapon");
		UICharge charge = ui._UICharge;
		Assert.True(charge.gameObject.activeSelf);
		Click(charge, "OnBtnPlus");
		Click(charge, "OnBtnPlus");
		Click(charge, "OnBtnPlus");
		// Three steps at 100 gold each make G 300.
		Assert.Equal("G 300", charge.labelPrice.text);
		Click(charge, "OnBtnOK");
		Assert.Equal(3, SaveData.bomb);
		Assert.Equal(700, SaveData.money);
		Assert.False(charge.gameObject.activeSelf);
		Assert.Equal("3", ui._lableSideWeapon.text);
	}

	[Fact]
	public void BuyingGoldWithGemsTradesThePack()
	{
		UIShop shop = Shop();
		SaveData.gems = 30;
		Click(shop, "OnBtnShopBuyCoin2");
		Ok();
		Assert.Equal(1, SaveData.gems);
		// Pack 2 trades 29 gems for 30,000 gold: 30 - 29 = 1.
		Assert.Equal(30000, SaveData.money);
		Assert.Equal("G 30,000", shop.labelMoney.text);
		Assert.Equal("♦ 1", shop.labelGem.text);
	}

	[Fact]
	public void AStorePurchaseAnsweredUnpaidGrantsNothing()
	{
		UIShop shop = Shop();
		// The unpaid answer cancels a gem purchase at once; Life first needs a confirm.
		Click(shop, "OnBtnShopBuyDiamond3");
		Assert.Equal("Purchase canceled.", UIMsgBox.s._label.text);
		Click(shop, "OnBtnShopBuyLife");
		Ok();
		Assert.Equal("Purchase canceled.", UIMsgBox.s._label.text);
		Assert.Equal(0, SaveData.gems);
		Assert.False(SaveData.heart_plus);
	}

	[Fact]
	public void AStorePurchaseAnsweredPaidGrantsAndSaves()
	{
		UIShop shop = Shop();
		// Reset in finally so that later purchases are answered unpaid again.
		AndroidInAppPurchaseManager.TestAnswersPaid = true;
		try {
			Click(shop, "OnBtnShopBuyDiamond2");
			Click(shop, "OnBtnShopBuyMagnet");
			Ok();
		} finally {
			AndroidInAppPurchaseManager.TestAnswersPaid = false;
		}
		// Diamond pack 2 grants 45 gems from zero.
		Assert.Equal(45, SaveData.gems);
		Assert.True(SaveData.magnetic_plus);
		Assert.Equal("Purchase complete: Magnet", UIMsgBox.s._label.text);
		Assert.Equal("♦ 45", shop.labelGem.text);
		SaveData.magnetic_plus = false;
		Reload();
		Assert.Equal(45, SaveData.gems);
		Assert.True(SaveData.magnetic_plus);
	}

	[Fact]
	public void TheDailyBonusOpensOnANewDayAndPays()
	{
		Play.Boot();
		// On a new player's first day, the menu's animation end opens the bonus panel.
		Click(UIManager.s.uiMainMenu, "OnAnimationEnd");
		Assert.True(UIManager.s.uiDailyBonus.gameObject.activeSelf);
		Click(UIManager.s.uiDailyBonus, "OnBtnBonus");
		Assert.False(UIManager.s.uiDailyBonus.gameObject.activeSelf);
		Assert.True(SaveData.money > 0 || SaveData.gems > 0);
		int money = SaveData.money, gems = SaveData.gems;
		Reload();
		Assert.Equal(money, SaveData.money);
		Assert.Equal(gems, SaveData.gems);
		Assert.Equal(1, SaveData.dailyBonusCnt);
		Assert.Equal(MyGlobal.getSec2Day(MyGlobal.getCurrentTimeSec()), SaveData.dailyBonusGetDay);
	}

	[Fact]
	public void TheBonusComesOnceADayAndTenTimesInAll()
	{
		Hangar();
		int today = SaveData.dailyBonusGetDay;
		SaveData.dailyBonusGetDay = today - 1;
		// Thirty frames let the select screen's first tip run, and the tip checks for the bonus.
		Play.Frames(30);	// the select screen's first tip checks the bonus
		Assert.True(UIManager.s.uiDailyBonus.gameObject.activeSelf);
		Click(UIManager.s.uiDailyBonus, "OnBtnBonus");
		// Once taken, the bonus is not offered again the same day.
		Assert.False(MyGlobal.checkDailyBonus());
		SaveData.dailyBonusGetDay = today - 1;
		SaveData.dailyBonusCnt = 10;
		// After ten bonuses none is offered, even a day later.
		Assert.False(MyGlobal.checkDailyBonus());
		Assert.False(UIManager.s.uiDailyBonus.gameObject.activeSelf);
	}

	[Fact]
	public void EachShipHasAPriceForEveryLevelInOneCurrency()
	{
		Hangar();
		for(int i = 0; i < GameManager.s.strikers.Count; i++) {
			StrikerInfo info = ((UnitStriker)GameManager.s.strikers[i]).strikerInfo;
			// The price of level 0 fixes the currency, and every later level must use the same
			// one.
			bool gems = SaveData.isDiamond(SaveData.getPrice(i, 0));
			for(int level = 1; level <= info.levelMAX; level++) {
				Assert.Equal(gems, SaveData.isDiamond(SaveData.getPrice(i, level)));
				// Level 1 is exempt; from level 2 on each price must be above the one before.
				Assert.True(SaveData.getPrice(i, level) > SaveData.getPrice(i, level - 1) || level == 1);
			}
		}
	}

	[Fact]
	public void ShortOfGoldOrGemsNothingIsBought()
	{
		UISelect ui = Hangar();
		BehindExpiry();
		SaveData.money = 4999;
		ui.OnBtnSelect(ui._selectButtons[2].gameObject);
		Ok();
		// Ship 2 costs more than 4,999 gold, so the box offers more gold instead.
		Assert.Equal("Not enough gold. Get more?", UIMsgBox.s._label.text);
		Assert.Equal(-1, SaveData.strikerInfos[2].level);
		Assert.Equal(4999, SaveData.money);
		Ok();
		Assert.True(UIManager.s.uiShop.gameObject.activeSelf);	// its OK opens the shop

		SaveData.gems = 49;
		ui.OnBtnSelect(ui._selectButtons[4].gameObject);
		Ok();
		Assert.Equal(-1, SaveData.strikerInfos[4].level);
		// Ship 4 costs 50 gems: 49 buys nothing, 50 buys it and leaves 0.
		SaveData.gems = 50;
		ui.OnBtnSelect(ui._selectButtons[4].gameObject);
		Ok();
		Assert.Equal(0, SaveData.strikerInfos[4].level);
		Assert.Equal(0, SaveData.gems);
		Assert.Equal(4999, SaveData.money);

		SaveData.gems = 9;
		Click(UIManager.s.uiShop, "OnBtnShopBuyCoin1");
		// Gold pack 1 needs more than 9 gems, so nothing changes.
		Assert.Equal("Not enough gems. Get more?", UIMsgBox.s._label.text);
		Assert.Equal(9, SaveData.gems);
		Assert.Equal(4999, SaveData.money);
	}

	[Fact]
	public void BombsStayBetweenTheStockAndThirtyAndShortGoldBuysNone()
	{
		UISelect ui = Hangar();
		BehindExpiry();
		SaveData.bomb = 5;
		SaveData.money = 300;
		Click(ui, "OnBtnSideWeapon");
		UICharge charge = ui._UICharge;
		Click(charge, "OnBtnMinus");
		// Minus can't go below the bombs already held.
		Assert.Equal("5 / 30", charge.labelCount.text);
		Click(charge, "OnBtnPlus");
		charge.slider.sliderValue = 1f;
		Click(charge, "OnBtnPlus");
		Assert.Equal("30 / 30", charge.labelCount.text);
		// The slider at 1 gives 30 bombs, 25 above the stock of 5, at 100 gold each: G 2,500.
		Assert.Equal("G 2,500", charge.labelPrice.text);
		Click(charge, "OnBtnOK");
		Assert.Equal("Not enough gold. Get more?", UIMsgBox.s._label.text);
		// Short of gold, OK buys nothing and the stock stays at 5.
		Assert.Equal(5, SaveData.bomb);
		Assert.Equal(300, SaveData.money);
	}
}
