/*
 * Screen that opens the shared info UI on start, links the UI back to itself, and closes it on
 * stop.
 */
using UnityEngine;

public class ScreenInfo : IScreen {
	UIInfo _uiInfo;

	public ScreenInfo() {
	}

	override public void OnStart() {
		_uiInfo = UIManager.s.uiInfo;
		_uiInfo.open();
		_uiInfo._screen = this;
	}

	override public void OnStop() {
		if (_uiInfo != null) {
			_uiInfo.close();
			_uiInfo = null;
		}
	}
}
