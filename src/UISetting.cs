/*
 * Settings panel for sound, vibration, privacy, MyFBManager login and language. open copies the
 * current values into the controls, enabling in each ON/OFF pair only the button that would change
 * the state. Each handler flips its pair, writes the static setting and saves it at once, through
 * Sounds.s.save for the sound toggles and SaveData.saveSetting otherwise. Closing saves the
 * settings again.
 */
using UnityEngine;

public class UISetting : UI {
	//button
	public UIButton _bntEffectON;
	public UIButton _bntEffectOFF;
	public UIButton _bntMusicON;
	public UIButton _bntMusicOFF;
	public UIButton _bntFaceboookON;
	public UIButton _bntFaceboookOFF;
	public UIButton _bntMyInfoON;
	public UIButton _bntMyInfoOFF;
	public UIButton _bntVibrationON;
	public UIButton _bntVibrationOFF;
	public UIPopupList _listLanguage;

	//text
	public UILabel _labelModified;
	public UILabel _labelExpire;
	public UILabel _labelVersion;

	//slider
	public UISlider _sliderEffect;
	public UISlider _sliderMusic;

	//open
	public override void open() {
		base.open();
		
		_listLanguage.selection = Strings.languageName;
		// The ON button is usable only while the setting is off, and the OFF button only while it
		// is on.
		_bntEffectON.isEnabled = !Sounds.bEffect;
		_bntEffectOFF.isEnabled = Sounds.bEffect;
		_bntMusicON.isEnabled = !Sounds.bMusic;
		_bntMusicOFF.isEnabled = Sounds.bMusic;
		_bntFaceboookON.isEnabled = !MyFBManager.isLoggedIn;
		_bntFaceboookOFF.isEnabled = MyFBManager.isLoggedIn;
		_bntMyInfoON.isEnabled = !SaveData.bOpenPrivacy;
		_bntMyInfoOFF.isEnabled = SaveData.bOpenPrivacy;

		// modifiedTicksDate and expireTicksDate are read as a number of days added to DateTime(0),
		// not as ticks.
		_labelModified.text = "Last modified: " + new System.DateTime(0).AddDays(UIMsgBox.s.modifiedTicksDate).ToShortDateString();
		_labelExpire.text = "Expires: " + new System.DateTime(0).AddDays(UIMsgBox.s.expireTicksDate).ToShortDateString();
		_labelVersion.text = "V." + CurrentBundleVersion.version;

		_sliderEffect.sliderValue = Sounds.volumeEffect;
		_sliderMusic.sliderValue = Sounds.volumeMusic;
		_bntVibrationON.isEnabled = !SaveData.useVibration;
		_bntVibrationOFF.isEnabled = SaveData.useVibration;

		//banner off
		MyAdManager.s.hideBanner();
	}

	//Close
	public void OnBtnClose() {
		SaveData.saveSetting();
		base.close();
	}

	//effect on
	public void OnBtnEffectON() {
		_bntEffectON.isEnabled = false;
		_bntEffectOFF.isEnabled = true;
		Sounds.bEffect = true;
		Sounds.s.save();
	}

	//effect off
	public void OnBtnEffectOFF() {
		_bntEffectON.isEnabled = true;
		_bntEffectOFF.isEnabled = false;
		Sounds.bEffect = false;
		Sounds.s.save();
	}
	
	//music on
	public void OnBtnMusicON() {
		_bntMusicON.isEnabled = false;
		_bntMusicOFF.isEnabled = true;
		Sounds.bMusic = true;
		Sounds.s.save();
	}

	//music off
	public void OnBtnMusicOFF() {
		_bntMusicON.isEnabled = true;
		_bntMusicOFF.isEnabled = false;
		Sounds.bMusic = false;
		Sounds.s.save();
	}

	// facebook
	public void OnBtnFacebookON() {
		// Buttons flip at once, before the login result is known; MyFBManager flips them back if it
		// fails.
		_bntFaceboookON.isEnabled = false;
		_bntFaceboookOFF.isEnabled = true;
		MyFBManager.request_Login();
	}
	
	public void OnBtnFacebookOFF() {
		_bntFaceboookON.isEnabled = true;
		_bntFaceboookOFF.isEnabled = false;
		MyFBManager.request_Logout();
	}
	
	//대외비
	public void OnBtnMyInfoON() {
		_bntMyInfoON.isEnabled = false;
		_bntMyInfoOFF.isEnabled = true;
		SaveData.bOpenPrivacy = true;
		SaveData.saveSetting();
	}
	
	public void OnBtnMyInfoOFF() {
		_bntMyInfoON.isEnabled = true;
		_bntMyInfoOFF.isEnabled = false;
		SaveData.bOpenPrivacy = false;
		SaveData.saveSetting();
	}

	//vibration
	public void OnBtnVibrationON() {
		_bntVibrationON.isEnabled = false;
		_bntVibrationOFF.isEnabled = true;
		SaveData.useVibration = true;
		SaveData.saveSetting();
	}
	
	public void OnBtnVibrationOFF() {
		_bntVibrationON.isEnabled = true;
		_bntVibrationOFF.isEnabled = false;
		SaveData.useVibration = false;
		SaveData.saveSetting();
	}

	public void OnBtnFacebookLike() {
		MyFBManager.request_Like();
	}

	//language
	public void OnBtnLanguage(string lang) {
		// Trims the incoming name. Scene 0 is reloaded only when ChangeLanguage accepts the name;
		// a rejected name leaves the scene as it is.
		lang = lang.Trim();
		if(Strings.ChangeLanguage(lang)) {
			Application.LoadLevel(0);
		}
	}

	//slider effect
	void OnSliderChangeEffect() {
		// Volume comes straight from the slider value and is saved on every change.
		Sounds.volumeEffect = _sliderEffect.sliderValue;
		SaveData.saveSetting();
	}

	//slider music
	void OnSliderChangeMusic() {
		// Same as the effect slider, for the music volume.
		Sounds.volumeMusic = _sliderMusic.sliderValue;
		SaveData.saveSetting();
	}
}
