/*
 * Shows the end-of-stage panel (endless, fail or win) with the play time. Its retry, quit and next
 * buttons are routed to GameManager.
 */
using UnityEngine;

public class ScreenBriefing : IScreen
{
	UIBriefing _ui;
	
	string story = string.Empty;
	float timePlayed;

	public ScreenBriefing(float timeStart) {
		timePlayed = timeStart;
	}

	public override void OnStart()
	{
		// Endless mode takes priority, then failure, then a win; a time of 125.7 s shows as 02:05.
		if(_ui == null) {
			if(MyGlobal.bRealEndlessMode) {
				_ui = UIManager.s.uiEndless;
				_ui.open();
				//설명: 끝까지 가면 매번 클리어 패널 나오는 것을 방지
			}
			else if(GameManager.s.isFailed) {
				_ui = UIManager.s.uiFail;
				_ui.open();
			}
			else {
				_ui = UIManager.s.uiWin;
				_ui.open();
			}
			
			_ui._screen = this;
			_ui._labelTime.text = string.Format("{0:00}:{1:00}", (int)(timePlayed/60), (int)(timePlayed%60));
		}
	}

	public override void OnStop() {
		if(_ui != null) {
			_ui.close();
			// Cleared so that a later OnStart opens a panel again.
			_ui = null;
		}
	}


		
	public void OnRetry() {
		GameManager.s.restartGame();
	}
	public void OnQuit() {
		if(MyGlobal.bRealEndlessMode) {
			GameManager.s.setScreen(new ScreenRanking());
		}
		else if(GameManager.s.isFailed) {
			GameManager.s.restartGame();
		}
		else {
			GameManager.s.gotoGameModeMain();
		}
					
	}
	public void OnNext () {
		
		if(GameManager.s.isFailed) {
			// On failure the score is posted before returning to stage select.
			Main.getInstance().postScore();
			GameManager.s.setScreen(new ScreenStage());
		}
		else {
			int cur_stage = MyGlobal.bRealEndlessMode ? (int)SaveData.tmp_cur_stage_endless : SaveData.cur_stage;
			
			// Stage 34 ends the run and returns to the mode menu instead of advancing.
			if(cur_stage == 34) {
				GameManager.s.gotoGameModeMain();
				return;
			}
			
			if(MyGlobal.bRealEndlessMode) {
				SaveData.tmp_cur_stage_endless.Value++;	
			}
			else {
				SaveData.cur_stage++;	
			}
			GameManager.s.setScreen(new ScreenSelect());
		}
	}
}
