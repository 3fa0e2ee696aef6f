/*
 * Information panel that opens with a banner ad and switches to the restore, game-info, credit and
 * store panels. It pays gold once each for rating the game and for liking it, using the same
 * once-only flag pattern as the game-info panel. It also hides a cheat entry behind repeated
 * presses.
 */
using UnityEngine;

public class UIInfo : UI
{
	public ScreenInfo _screen;

	private int cntCheat = 0;

	public UILabel reward_rate;
	public UILabel reward_facebook;

	public override void open ()
	{
		base.open ();
		// updateUI runs on every open, so claimed rewards stay hidden and the current flags are
		// saved.
		updateUI();
		MyAdManager.s.showBanner(true);
	}

	private void updateUI()
	{
		reward_rate.gameObject.SetActive(!SaveData.appRate);
		reward_facebook.gameObject.SetActive(!SaveData.appFacebook);

		SaveData.save();
	}

	void Awake()
	{
		reward_rate.text = string.Format(Strings.s.earn_gift, Strings.s.icon_gold + SaveData.REWARD_GOLD.ToString("n0"));
		reward_facebook.text = string.Format(Strings.s.earn_gift, Strings.s.icon_gold + SaveData.REWARD_GOLD.ToString("n0"));
	}

	void OnEnable()
	{
		// The counter resets on every enable, so the hidden presses must all happen during one
		// visit.
		cntCheat = 0;
	}

	void OnBtnBack()
	{
		MyAdManager.s.hideBanner();
		GameManager.s.setScreen(new ScreenMainMenu());
	}

	void OnBtnRestore()
	{
		// Closing this panel before opening the next keeps only one of the two active.
		UIManager.s.uiInfo.close();
		UIManager.s.uiRestore.open();
	}

	void OnBtnGameInfo()
	{
		UIManager.s.uiInfo.close();
		UIManager.s.uiGameInfoRoot.open();
	}

	void OnBtnRate()
	{
		Application.OpenURL(SaveData.URL_RATEUS);
		// The rating page opens on every press; the flag, log entry, gold and reward box happen
		// only on the first press.
		if(SaveData.appRate == false) {
			SaveData.appRate = true;
			MyFlurryManager.s.logEvent("reward rate");
			SaveData.money += (int)SaveData.REWARD_GOLD;
			UIMsgBox.closeWindowImmediately();
			updateUI();
			UIMsgBox.show(string.Format(Strings.s.reward_is_given, Strings.s.icon_gold + SaveData.REWARD_GOLD.ToString("n0")), (int)UIMsgBox.BTN.OK, (btn) => {
			}, 1, 1.4f, true);
		}
	}

	void OnBtnFacebook()
	{
		MyFBManager.request_Like();
		if(SaveData.appFacebook == false) {
			MyFlurryManager.s.logEvent("reward facebook");
			SaveData.appFacebook = true;
			SaveData.money += (int)SaveData.REWARD_GOLD;
			UIMsgBox.closeWindowImmediately();
			updateUI();
			UIMsgBox.show(string.Format(Strings.s.reward_is_given, Strings.s.icon_gold + SaveData.REWARD_GOLD.ToString("n0")), (int)UIMsgBox.BTN.OK, (btn) => {
			}, 1, 1.4f, true);
		}
	}

	void OnBtnCredit()
	{
		UIManager.s.uiCredit.open(UIManager.s.uiInfo.gameObject);
	}

	void OnBtnCheat()
	{
		if(MyGlobal.s.useCheatMode == true) {
			cntCheat++;
			// With cheat mode on, the eleventh press and every press after it open the cheat
			// panel.
			if(cntCheat > 10) {
				UIManager.s.uiOption.open();
			}
		}
	}

	void OnBtnStore()
	{
		UIManager.s.uiShop.open();
	}
}
