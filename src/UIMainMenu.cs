/*
 * Main menu panel that plays the home music each time it is enabled, checks the daily bonus when
 * its intro animation ends, and passes the play and info buttons to ScreenMainMenu.
 */
using UnityEngine;

public class UIMainMenu : UI
{
	public ScreenMainMenu _screen;

	public UIButton _btnGPG;

	void Awake()
	{
	}

	public void OnAnimationEnd()
	{
		MyGlobal.checkDailyBonus ();
	}

	void OnEnable()
	{
		Sounds.s.playMusic(Sounds.s.BGM_HOME);
	}

	// Use this for initialization
	void Start()
	{
		// The button is optional and is shown only when it is assigned.
		if(_btnGPG != null) {
			_btnGPG.gameObject.SetActive(true);
		}
	}

	void OnDestroy()
	{
	}

	void OnBtnCampaign()
	{
		int cntPurchase = 0;

		foreach(StrikerInfo info in SaveData.strikerInfos) {
			if(info.isPurchased() == true) {
				cntPurchase++;
			}
		}

		_screen.OnPlayCampaign();
	}

	void OnBtnEndless()
	{
		_screen.OnPlayEndless();
	}

	void OnBtnHighScore()
	{
	}

	void OnBtnInfo()
	{
		_screen.OnInfo();
	}

	void OnBtnOption()
	{
		UIManager.s.uiSetting.open();
	}
}
