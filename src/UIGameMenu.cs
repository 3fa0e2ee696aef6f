/*
 * Pause menu whose buttons pass work to the owning ScreenGame or open the settings and the guide.
 * The banner ad is shown when the menu opens and hidden whenever it is disabled.
 */
using UnityEngine;

public class UIGameMenu : UI
{
	public ScreenGame _screen;

	public override void open ()
	{
		MyAdManager.s.showBanner(false);

		base.open ();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnBtnGuide()
	{
		MyAdManager.s.hideBanner();
		UIManager.s.uiGuide.SetActive(true);
	}

	void OnBtnResume()
	{
		_screen.OnResume();
	}

	void OnBtnScreenshot()
	{
		_screen.OnScreenshot();
	}

	void OnBtnSkipLevel()
	{
		_screen.OnSkipLevel();
	}

	void OnBtnQuit()
	{
		_screen.OnQuitGame();
	}

	void OnBtnOption()
	{
		UIManager.s.uiSetting.open();
	}

	void OnBtnUpgradeWeapon()
	{
		_screen.OnUpgradeWeapon();
	}

	void OnDisable()
	{
		// Hiding the banner on disable removes it however the menu is left.
		MyAdManager.s.hideBanner();
	}
}
