/*
 * Checks options, language choice, the info page's rate reward, the back key and the console
 * through the live scene, and reloads the scene or save to prove what was kept. Back, which holds
 * Escape down for one frame and up for the next, is the helper they share.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>Options, languages, the info page's rewards, the back key and the console.</summary>
public class SettingsTests
{
	static void Back()
	{
		// Held for one frame, then released, so the game sees one press.
		Input.SetKey(KeyCode.Escape, true);
		Play.Frames(1);
		Input.SetKey(KeyCode.Escape, false);
		Play.Frames(1);
	}

	[Fact]
	public void SettingsSurviveARestart()
	{
		Play.Boot();
		UIManager.s.uiMainMenu.SendMessage("OnBtnOption");
		UIManager.s.uiSetting.SendMessage("OnBtnMusicOFF");
		UIManager.s.uiSetting.SendMessage("OnBtnVibrationOFF");
		UIManager.s.uiSetting._sliderMusic.sliderValue = 0.4f;

		// A new run: the program's defaults in memory, the scene loads on the same save folder.
		Sounds.bMusic = true;
		// Sounds is not reset by Play.Boot, so the test puts the defaults back itself before the
		// reload.
		Sounds.volumeMusic = 1f;
		SaveData.useVibration = true;
		// The scene loads on the same save folder, so the settings must come from what was saved
		// there.
		Scene.Load();
		Play.Frames(5);
		UIManager.s.uiMainMenu.SendMessage("OnBtnOption");

		UISetting set = UIManager.s.uiSetting;
		Assert.False(Sounds.bMusic);
		Assert.True(set._bntMusicON.isEnabled);
		Assert.False(set._bntVibrationOFF.isEnabled);
		Assert.Equal(0.4f, set._sliderMusic.sliderValue);
		// These statics are restored so later tests start with music on at full volume.
		Sounds.bMusic = true;
		Sounds.volumeMusic = 1f;
	}

	[Fact]
	public void ChoosingALanguageReloadsTheSceneInIt()
	{
		Play.Boot();
		UIManager.s.uiMainMenu.SendMessage("OnBtnOption");
		UIManager.s.uiSetting._listLanguage.selection = MyGlobal.s.KOREAN;
		// The reload happens after the frame, so several frames pass before the new table is
		// checked.
		Play.Frames(5);	// the level load reloads the scene after the frame

		Assert.Equal("korean", Strings.languageCode);
		UIManager.s.uiMainMenu.SendMessage("OnBtnInfo");
		Assert.Equal("G1,000 받기", UIManager.s.uiInfo.reward_rate.text);
		SaveData.language = string.Empty;
		// The language is cleared and then loaded back, which proves the choice was saved.
		SaveData.load();
		Assert.Equal(MyGlobal.s.KOREAN, SaveData.language);
	}

	[Fact]
	public void ARewardPaysOnceAndIsSaved()
	{
		Play.BootPastTutorial();
		UIManager.s.uiMainMenu.SendMessage("OnBtnInfo");
		UIManager.s.uiInfo.SendMessage("OnBtnRate");
		// The second press must pay nothing more.
		UIManager.s.uiInfo.SendMessage("OnBtnRate");

		Assert.Equal((int)SaveData.REWARD_GOLD, SaveData.money);
		Assert.False(UIManager.s.uiInfo.reward_rate.gameObject.activeSelf);
		SaveData.money = 0;
		SaveData.appRate = false;
		SaveData.load();
		Assert.True(SaveData.appRate);
		Assert.Equal((int)SaveData.REWARD_GOLD, SaveData.money);
	}

	[Fact]
	public void BackClosesTheFrontDialogOnly()
	{
		Play.Boot();
		UIManager.s.uiMainMenu.SendMessage("OnBtnInfo");
		UIManager.s.uiInfo.SendMessage("OnBtnStore");
		Back();

		Assert.False(UIManager.s.uiShop.gameObject.activeSelf);
		Assert.True(UIManager.s.uiInfo.gameObject.activeSelf);
	}

	[Fact]
	public void BackWithNothingToCloseAsksToQuit()
	{
		Play.Boot();
		UIMsgBox.s.expireTicksDate = 3000000;	// behind the expiry check, in this test only
		Back();
		Assert.Equal(Strings.s.will_you_exit_game, UIMsgBox.s._label.text);

		// QuitRequested is the flag Application.Quit sets.
		UIMsgBox.s._OK1.OnClick();
		Assert.True(EngineLoop.QuitRequested);
	}

	[Fact]
	public void TheConsoleRunsACommand()
	{
		Play.Boot();
		UIFPS fps = UIManager.s.uiFPS;
		fps.SendMessage("OnClick");
		Assert.True(fps._consoleWindow.activeSelf);
		fps._Input.text = "/stat";
		// A newline submits the typed command.
		fps._Input.OnInput("\n");

		Assert.Contains("root objects: ", fps.textList.textLabel.text);
		Assert.EndsWith("/stat", fps.textList.textLabel.text);
	}

	[Fact]
	public void AnUnknownLanguageNameLoadsEnglishButIsKept()
	{
		Play.Boot();
		// Spaces around the name still select German, and the call returns true when the language
		// changes.
		Assert.True(Strings.ChangeLanguage(" " + MyGlobal.s.GERMAN + " "));
		Assert.Equal("german", Strings.languageCode);
		Assert.False(Strings.ChangeLanguage(MyGlobal.s.GERMAN));	// no change, no reload

		// An unknown name returns true, loads English, and still stores the name as given.
		Assert.True(Strings.ChangeLanguage("Klingon"));
		Assert.Equal("english", Strings.languageCode);
		Assert.Equal("Exit the game?", Strings.s.will_you_exit_game);
		Assert.Equal("Klingon", SaveData.language);
	}

	[Theory]
	[InlineData(SystemLanguage.Korean, "", "korean")]
	[InlineData(SystemLanguage.Chinese, "zh-TW", "chinease2")]
	[InlineData(SystemLanguage.Chinese, "zh-CN", "chinease1")]
	public void WithNoSavedChoiceTheDeviceLanguagePicksTheTable(SystemLanguage device, string locale, string code)
	{
		EngineLoop.SystemLanguage = device;
		// The device language is Chinese in two cases, so the culture decides between the two
		// Chinese tables.
		CultureInfo.CurrentUICulture = new CultureInfo(locale);
		try {
			Play.Boot();
			Assert.Equal(code, Strings.languageCode);
		} finally {
			// Restored in finally so that later tests boot in English even when an assert fails.
			EngineLoop.SystemLanguage = SystemLanguage.English;
			CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		}
	}
}
