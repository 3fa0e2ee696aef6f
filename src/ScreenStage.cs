/*
 * Stage picker screen. It opens the stage UI once, maps a difficulty and stage to a flat stage
 * number, and moves on to striker selection.
 */
using UnityEngine;

public class ScreenStage : IScreen {
	public ScreenStage() {
	}

	UIStage _ui;
	int i;

	override public void OnStart() {
		if (_ui == null) {
			_ui = UIManager.s.uiStage;
			_ui.open();
			_ui._screen = this;
		}
	}

	override public void OnStop() {
		if (_ui != null) {
            _ui.close();
            _ui = null;
		}
	}

	public void OnNext( MyGlobal.DIFFICULTY diff, int stage ) {
		// There are seven stages per difficulty, so difficulty value 2 with stage 3 gives 17.
		SaveData.cur_stage = (int)diff * 7 + stage;
		i++;
		GameManager.s.setScreen(new ScreenSelect());
	}

	public void OnBack() {
        // A visit from the select screen's challenge handler returns there in endless mode;
        // otherwise back goes to the main menu.
        if (MyGlobal.s.bFromRealGame) {
            MyGlobal.s.bFromRealGame = false;
            MyGlobal.bRealEndlessMode = true;
            GameManager.s.setScreen(new ScreenSelect());
        } else {
            GameManager.s.setScreen(new ScreenMainMenu());
        }
	}
}
