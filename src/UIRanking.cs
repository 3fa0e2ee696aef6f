/*
 * Ranking screen that hides the social login buttons on wake and on open. Update then shows each
 * button only while its login is missing. It also counts down to the end of the current endless
 * ranking period, and when the time runs out it resets the social ranking and reloads
 * ScreenRanking. The close and back buttons switch to the select and main menu screens.
 */
using UnityEngine;

public class UIRanking : UI
{
	public ScreenRanking _screen;

	public GameObject _btnFacebook;
	public GameObject _btnGooglePlus;

	public UILabel reward_facebook;

	public UILabel _labelTimeRemains;


	public UISocial _uiSocial;

	public UnityEngine.Material[] _matShip = new UnityEngine.Material[SaveData.STRIKER_COUNT];

	public string strMonth = string.Empty;

	public UIButton _btnGameCenter;
	public UIButton _btnGPG;

	public GameObject _btnInviteEvent;
	public void Awake()
	{
		_btnFacebook.gameObject.SetActive(false);
		_btnGooglePlus.gameObject.SetActive(false);
		// This label shows the login reward amount, not REWARD_GOLD.
		reward_facebook.text = string.Format(Strings.s.earn_gift, Strings.s.icon_gold + SaveData.REWARD_GOLD_FBLOGIN.ToString("n0"));
	}
	
	public override void open ()
	{
		base.open ();

		_uiSocial.init();
		Sounds.s.playMusic(Sounds.s.BGM_HOME);


		_btnFacebook.gameObject.SetActive(false);

		_btnGooglePlus.gameObject.SetActive(false);

		_btnGameCenter.gameObject.SetActive(false);
		_btnGPG.gameObject.SetActive(true);

		// With this flag set, the GPG button stays visible but disabled.
		if(MyGlobal.s.useNaverAPI == true) {
			_btnGPG.isEnabled = false;
		}
	}
	
	void OnBtnClose()
	{
		GameManager.s.setScreen(new ScreenSelect());
	}

	void OnBtnOption()
	{
		UIManager.s.uiSetting.open();
	}
	void OnBtnBack()
	{
		GameManager.s.setScreen(new ScreenMainMenu());
	}

	void OnBtnFacebook()
	{
		_btnGooglePlus.SetActive (false);
		_btnFacebook.SetActive (false);
		MyFBManager.request_Login ();
	}

	void OnBtnGooglePlus()
	{
		MySocialLeaderboardManager.s.login (() => {
			return;
					}, true);
	}

	void Update()
	{
		// _btnGooglePlus is hidden while either login is active or the alternate API flag is set,
		// and shown again otherwise.
		if(MySocialLeaderboardManager.s.isLoggedIn == true || MyFBManager.isLoggedIn == true || MyGlobal.s.useNaverAPI == true) {
			if (_btnGooglePlus.gameObject.active) {
				_btnGooglePlus.gameObject.SetActive (false); 
			}
		} else if (!_btnGooglePlus.gameObject.active) {
			_btnGooglePlus.gameObject.SetActive (true); 
		}

		if(MyFBManager.isLoggedIn == true)
		{
			if (_btnFacebook.gameObject.active) 
			{
				_btnFacebook.gameObject.SetActive (false); 
			}
		}
		else if (!_btnFacebook.gameObject.active) 
		{
			_btnFacebook.gameObject.SetActive (true); 

			// The reward label is refreshed only when the button is shown again, and stays visible
			// until the login reward has been claimed.
			if(SaveData.appFacebookLogin == false) {
				reward_facebook.gameObject.SetActive(true);
			} else {
				reward_facebook.gameObject.SetActive(false);
			}
			
		}


		// The countdown runs only while its label is active.
		if(_labelTimeRemains.gameObject.active == true) {
			long curSec = MyGlobal.getCurrentTimeSec();
			int remainSec = (int)(MyGlobal.endlessEndTimeSec-curSec);
			if(remainSec > 0) {
				string month = string.Empty;
				if(Strings.languageCode == "english") {
					switch(MyGlobal.currentMonth) {
					case 1:
						month = "January";
						break;
					case 2:
						month = "February";
						break;
					case 3:
						month = "March";
						break;
					case 4:
						month = "April";
						break;
					case 5:
						month = "May";
						break;
					case 6:
						month = "June";
						break;
					case 7:
						month = "July";
						break;
					case 8:
						month = "August";
						break;
					case 9:
						month = "September";
						break;
					case 10:
						month = "October";
						break;
					case 11:
						month = "November";
						break;
					case 12:
						month = "December";
						break;
						
					}
				} else {
					// Other languages get the month number instead of a name.
					month = MyGlobal.currentMonth.ToString();
				}
				// Days, hours, minutes and seconds are split from the remaining seconds, so 90061
				// gives 1, 1, 1 and 1. The month is the fifth format argument.
				_labelTimeRemains.text = string.Format(Strings.s.dd_hh_mm_ss, new object[]{remainSec/86400, remainSec/3600%24, remainSec/60%60, remainSec%60, month});
			} else {
				// Once the period has ended, the ranking is reset and the screen is rebuilt.
				UIManager.s.uiRanking._uiSocial.resetRanking();

				GameManager.s.setScreen(new ScreenRanking());
			}
		}
	}
}
