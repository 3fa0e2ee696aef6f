/*
 * Game-info panel that offers the guide, feedback, credits and two one-time gold rewards, for
 * visiting the homepage and for recommending the game. Each reward handler performs its action on
 * every press. Only on the first press does it set the saved flag, add gold, and call updateUI to
 * hide the reward label and save, before showing a reward message.
 */
using UnityEngine;

public class UIGameInfoRoot : UI
{
	public ScreenInfo _screen;

	public UILabel rewardHomepage;
	public UILabel rewardRecommand;

	public override void open ()
	{
		base.open ();

		updateUI();
	}


	private void updateUI()
	{
		// Each reward label stays visible only until its one-time reward has been claimed.
		rewardHomepage.gameObject.SetActive(!SaveData.appHomepage);
		rewardRecommand.gameObject.SetActive(!SaveData.appRecommand);

		// Saving here persists the claim flags and the gold that the button handlers set just
		// before calling this.
		SaveData.save();
	}

	void Awake()
	{
		rewardHomepage.text = string.Format(Strings.s.earn_gift, Strings.s.icon_gold + SaveData.REWARD_GOLD.ToString("n0"));
		rewardRecommand.text = string.Format(Strings.s.earn_gift, Strings.s.icon_gold + SaveData.REWARD_GOLD.ToString("n0"));
	}

	void OnBtnBack()
	{
		UIManager.s.uiInfo.open();
		// Opening the info panel before closing this one swaps the two panels.
		UIManager.s.uiGameInfoRoot.close();
	}

	void OnBtnGuide()
	{
		MyAdManager.s.hideBanner();
		UIManager.s.uiGuide.SetActive(true);
	}

	void OnBtnFeedback()
	{
		string subject = "Feedback on Galaxy Falcon";
		string body = string.Empty;

		Application.OpenURL("mailto:feedback@studio.example?subject="+MySecurityUtil.UrlEncode(subject));
	}

	void OnBtnHomepage()
	{
		Application.OpenURL("http://www.studio.example");
		// The site opens on every press, but the saved flag makes sure the gold is granted only
		// once.
		if(SaveData.appHomepage == false) {
			MyFlurryManager.s.logEvent("reward homepage");
			SaveData.appHomepage = true;
			SaveData.money += (int)SaveData.REWARD_GOLD;
			// Any open message is closed at once, so the reward box that follows replaces it.
			UIMsgBox.closeWindowImmediately();
			updateUI();
			// The empty callback is non-null, so UIMsgBox shows its full window with an OK button
			// rather than the self-closing short form. The box appears after 1.4 seconds.
			UIMsgBox.show(string.Format(Strings.s.reward_is_given, Strings.s.icon_gold + SaveData.REWARD_GOLD.ToString("n0")), (int)UIMsgBox.BTN.OK, (btn) => {
			}, 1, 1.4f, true);
		}
	}

	void OnBtnRecommend()
	{
		MyFlurryManager.s.logEvent("invite friend");
		MySystemManager.s.shareTextData(Strings.s.recommend_it_to_my_friends, Strings.s.invitation_caption, Strings.s.invitation_detail);
		// Sharing runs on every press; the reward follows the same once-only pattern as
		// OnBtnHomepage.
		if(SaveData.appRecommand == false) {
			MyFlurryManager.s.logEvent("reward recommand");
			SaveData.appRecommand = true;
			SaveData.money += (int)SaveData.REWARD_GOLD;
			UIMsgBox.closeWindowImmediately();
			updateUI();
			UIMsgBox.show(string.Format(Strings.s.reward_is_given, Strings.s.icon_gold + SaveData.REWARD_GOLD.ToString("n0")), (int)UIMsgBox.BTN.OK, (btn) => {
			}, 1, 1.4f, true);
		}
	}

	void OnBtnCredit()
	{
		UIManager.s.uiCredit.open(UIManager.s.uiGameInfoRoot.gameObject);
	}
}
