/*
 * Main menu screen. Constructing it garbage-collects 2D units, and starting it opens the shared
 * menu UI. Its handlers either switch to the info screen or set the endless-mode flag before
 * entering game mode.
 */
using UnityEngine;

public class ScreenMainMenu : IScreen {

	UIMainMenu _uiMainMenu;

	public ScreenMainMenu() {
		Unit2D.garbageCollectUnits();
	}

	override public void paint( Graphics g ) {
	}

	override public void OnStart() {
		_uiMainMenu = UIManager.s.uiMainMenu;
		_uiMainMenu.open();
		_uiMainMenu._screen = this;
	}

	override public void OnStop() {
		if (_uiMainMenu != null) {
			_uiMainMenu.close();
			_uiMainMenu = null;
		}
	}

	public void OnInfo() {
		GameManager.s.setScreen(new ScreenInfo());
	}

	public void OnPlayCampaign() {
        MyGlobal.bRealEndlessMode = false;
		GameManager.s.gotoGameModeMain();
	}

	public void OnPlayEndless() {
		MyGlobal.bRealEndlessMode = true;
		GameManager.s.gotoGameModeMain();
	}

	override public void processKeyEvent( KeyEvent e ) {
	}
}
