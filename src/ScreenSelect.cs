/*
 * Striker selection screen. OnStart clears game units, reloads every striker definition from disk,
 * selects the first striker and opens the select UI. paint draws a preview game and keeps the
 * chosen striker firing at a fixed point. OnStartGame then switches to a real game with that
 * striker, and the back and challenge handlers move between the stage, ranking and select screens.
 */
using System.IO;
using System;
using UnityEngine;

public class ScreenSelect : IScreen {

	internal ScreenGame _screenGame;

	UISelect _ui;

	/// <summary>
	/// Preview position for the selected striker; unselected strikers are parked at Y -500 instead.
	/// </summary>
	Point center = new Point(200, 340);

	public ScreenSelect() {
	}

	override public void paint( Graphics g ) {
		_screenGame.paint(g);
		GameManager.s.striker.showCaseFire();
		GameManager.s.striker.X = center.X;
		GameManager.s.striker.Y = center.Y;
	}

	public bool OnSelectStriker( int idx ) {
		MyUtil.assert(idx >= 0);
		GameManager.s.striker = (UnitStriker) GameManager.s.strikers[idx];
		for (int i = 0; i < GameManager.s.strikers.Count; i++) {
			UnitStriker unit = (UnitStriker) GameManager.s.strikers[i];
			unit.X = center.X;
			unit.Y = center.Y;
			if (idx != i) {
				unit.Y = -500;
			}
		}
		return true;
	}

	void striker_loading() {
		// Each line of ally.dat is a striker ID. The n-th line is paired with
		// SaveData.strikerInfos[n], so both lists must share the same order.
		StreamReader sr = MyUtil.getReader(GameManager.s.theme_root + "ally.dat");
		string line = string.Empty;
		int idx = 0;
		while ((line = sr.ReadLine()) != null) {
			string ID = line.Trim().ToLower();
			striker_loading(ID, GameManager.s.root + "unit/striker/" + ID +".striker", SaveData.strikerInfos[idx], idx);
			idx++;
		}
		sr.Close();
	}

	void striker_loading( string ID, string path, StrikerInfo info, int idx ) {
		StringBuffer definition = new StringBuffer();
		StreamReader sr = MyUtil.getReader(path);
		string line = string.Empty;
		while ((line = sr.ReadLine()) != null) {
			// Lines that start with // after trimming are dropped, and the whole definition is
			// lowercased before UnitStriker parses it.
			if (!line.Trim().StartsWith("//")) {
				definition.append(line.Trim() + "\n");
			}
		}
		sr.Close();
		GameManager.s.strikers.addElement(new UnitStriker(ID, definition.ToString().ToLower(), info));
	}

	override public void OnStart() {
        // Clears any berserk window left over from a previous game.
        if (GameManager.s.striker != null) {
            GameManager.s.striker.berserkTime = 0;
        }
        GameManager.removeAllUnitsWithoutStrikers();
        if (MyGlobal.bRealEndlessMode) {
			SaveData.tmp_cur_stage_endless.Value = GameManager.ENDLESS_START_STAGE;
		}
		
		_screenGame = new ScreenGame(true,true);
		// Loading appends to GameManager.s.strikers, so the old entries go to destroyAllUnits
		// first. OnSelectStriker(0) then needs the refilled list.
		GameManager.destroyAllUnits(GameManager.s.strikers, false);
		striker_loading();
		OnSelectStriker(0);
		// The UI is opened only on the first start of this screen instance.
		if (_ui == null) {
			_ui = UIManager.s.uiSelect;
			_ui._screen = this;
			_ui.open();
		}
	}

	override public void OnStop() {
		if (_ui != null) {
			_ui.close();
			_ui = null;
		}
	}

    // 게임 시작
	public void OnStartGame() {
		try {
			GameManager.s.setScreen(new ScreenGame(false, true));

            // 초기화
            GameManager.s.striker.init();

            // EndlessMode면 하트 + 1 적용
            if (MyGlobal.bRealEndlessMode) {
                // In endless mode, heart_plus raises both HP and HP_MAX by one, so 3 becomes 4.
                if (SaveData.heart_plus)
                {
                    float hpMax = (float)GameManager.s.striker.HP_MAX;
                    hpMax += 1;
                    GameManager.s.striker.HP.Value = hpMax;
                    GameManager.s.striker.HP_MAX.Value = hpMax;
                }
            }
			// Every striker except the chosen one is flagged destroyed.
			foreach (Unit unit in GameManager.s.strikers) {
				if (unit != GameManager.s.striker) {
					unit.destroyed = true;
				}
			}
			if (MyGlobal.bRealEndlessMode) {
				MyFlurryManager.s.logEvent("start game");
			} else {
				MyFlurryManager.s.logEvent("start challenge");
			}
			MyFlurryManager.s.logEvent("play ship" + GameManager.s.striker.strikerInfo.idx + " lv" + GameManager.s.striker.strikerInfo.level);
		} catch (Exception e) {
			// Any exception text is passed to msgSetting.
			GameManager.s.msgSetting(e.ToString(), GameManager.s.normal_time);
		}
	}

	public void OnBack() {
        if (MyGlobal.bRealEndlessMode) {
			GameManager.s.setScreen(new ScreenRanking());
		} else {
			GameManager.s.setScreen(new ScreenStage());
		}
		// Data is saved after the screen switch in both modes.
		SaveData.save();
	}

	public void OnChallenge()
	{
		MyGlobal.bRealEndlessMode = false;
		// bFromRealGame makes ScreenStage.OnBack return to the select screen in endless mode.
		MyGlobal.s.bFromRealGame = true;
		GameManager.s.setScreen(new ScreenStage());
		SaveData.save();
	}
}
