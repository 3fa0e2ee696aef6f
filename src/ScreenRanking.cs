/*
 * Screen that opens the shared ranking UI on start and closes it on stop.
 */
using UnityEngine;

public class ScreenRanking : IScreen {

	public ScreenRanking() {
	}

	override public void OnStart() {
		UIManager.s.uiRanking._screen = this;
		UIManager.s.uiRanking.open();
	}

	override public void OnStop() {
		UIManager.s.uiRanking.close();
	}
}
