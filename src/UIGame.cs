/*
 * Drives the in-game HUD. open sets the music, the bomb button, the magnet icon and the stage
 * caption. Update then polls GameManager, ScreenGame and SaveData every frame, and redraws a
 * widget only when the polled value differs from the copy cached in a field. Most cached fields
 * start at -1, so their first check always redraws. The button handlers pass work to the owning
 * ScreenGame, except the screenshot toggle, which flips the shared pause flag itself.
 */
using UnityEngine;

public class UIGame : UI
{
	public static UIGame s;

	public ScreenGame _screen;

	public GameObject[] hearts;

	public Fx_iTween _labelScoreTween;
	public UILabel _labelScore;

	public UILabel _labelCheat;
	public UILabel _labelBest;
	public UILabel _labelBomb;
	public UIButtonMessage _buttonBomb;
	public UIButtonMessage _buttonSP;

	public UILabel _labelInfo;

	public UILabel _labelCombo;

	int _bossHP_MAX = 0;
	public UISlider _sliderHPBossGauge;
	public UILabel _labelBossHP;
	public UILabel _labelBossHPMAX;
	
	public UIFilledSprite _bombGauge;
	public UISprite _bombSprite;	// mask
	public UIFilledSprite _spGauge;
	public UISprite _spSprite;	// mask
	public UISprite _spMagnet;

	public GameObject _btnScreenShot;
	public GameObject _panelUI;

	int _delayCombo = 0;


	public SecureInt _score = new SecureInt(0);
	int _bossHP = -1;
	int _HP = -1;
	int _progress = -1;
	int _progressBomb = -1;
	int cntBomb = -1;


	private void Awake()
	{
		s = this;
	}

	public override void open ()
	{
		// Resetting to -1 forces the next Update to redraw the hearts, even if the striker's HP
		// matches the value cached from the previous game.
		_HP = -1;
		base.open ();

		Sounds.s.playMusic(Sounds.s.BGM_FIGHT);


		//
		_buttonBomb.gameObject.SetActive(SaveData.bUseBomb);

		_spMagnet.gameObject.SetActive(SaveData.magnetic_plus);

		_btnScreenShot.SetActive(false);

		string info = Strings.getByName("stage"+SaveData.getStage());
		if(MyGlobal.bRealEndlessMode == true) {
			// Endless stages are numbered from the saved index minus 7, so an index of 8 shows as
			// "1. " before the stage name.
			int stageNo = (int)SaveData.tmp_cur_stage_endless-7;
			_labelInfo.text = stageNo+". "+info;
		} else {
			_labelInfo.text = info;
		}

		// The running score label is visible only in the endless mode.
		_labelScore.gameObject.SetActive(MyGlobal.bRealEndlessMode);
	}

	public void setStageInfoText() {
		if(MyGlobal.bRealEndlessMode == true) {
			_labelBest.text = string.Format("{0:n0}", SaveData.endlessHighScore);
		} else {
			_labelBest.text = string.Format("{0:n0}", SaveData.stageHighScores[SaveData.cur_stage]);
		}
	}

	void Update()
	{
		// Until a striker exists, nothing is polled or redrawn.
		if(GameManager.s.striker == null) {
			return;
		}


		// The gauge's visibility records that the boss phase was entered, so the fight music
		// resumes only once, when the boss is gone or destroyed.
		if(GameManager.s.boss == null || GameManager.s.boss.destroyed) {
			if(_sliderHPBossGauge.active == true) {
				Sounds.s.playMusic(Sounds.s.BGM_FIGHT);
				_sliderHPBossGauge.gameObject.SetActive(false);
			}
		} else {
			// This runs on the first unpaused frame with a live boss. Random.Range with ints
			// excludes 5, so one of caution0 to caution4 is shown, then the siren and boss music
			// play. Showing the gauge makes this run once per boss.
			if(ScreenGame.bPause == false && _sliderHPBossGauge.active == false) {
				UIMsgBox.show(Strings.getByName("caution" + Random.Range(0,5)), 2);
				Sounds.s.playEffect(Sounds.s.SIREN, 0);

				Sounds.s.playMusic(Sounds.s.BGM_BOSS);
				_sliderHPBossGauge.gameObject.SetActive(true);
			}

			_bossHP =(int) GameManager.s.boss.HP;
			_labelBossHP.text = _bossHP.ToString ();
			_labelBossHP.enabled = true;

			// The slider takes the fraction of HP left, so 250 of 1000 gives 0.25.
			_sliderHPBossGauge.sliderValue = (float)GameManager.s.boss.HP/GameManager.s.boss.HP_MAX;
			_bossHP_MAX = (int)GameManager.s.boss.HP_MAX;
			_labelBossHP.text = GameManager.s.boss.HP.Value.ToString("n0");
			_labelBossHPMAX.text = GameManager.s.boss.HP_MAX.Value.ToString("n0");
		}

		_labelCheat.enabled = ScreenGame.bCheatSpeed;
		if((int)SaveData.tmp_score != _score.Value) {
			_score.Value = (int)SaveData.tmp_score;
			_labelScore.text = string.Format("{0:n0}", _score.Value);
		}

		if(GameManager.s.striker.HP != _HP) {
			_HP = (int)GameManager.s.striker.HP;
			// The first _HP hearts are shown and the rest hidden: with HP 3 and five hearts,
			// indices 0 to 2 are on and 3 to 4 are off.
			for(int i=0; i<_HP; i++) {
				hearts[i].SetActive(true);
			}
			for(int i=_HP; i<hearts.Length; i++) {
				hearts[i].SetActive(false);
			}
		}

		if(SaveData.bUseBomb && _progressBomb != ScreenGame.bombCnt) {
			_progressBomb = ScreenGame.bombCnt;

			// The mask sprite shows only when the count equals the charge time exactly. The fill
			// is the ratio, so 30 of 60 gives 0.5.
			if(_progressBomb == (int)SaveData.TIME_BOMB_CHARGE) {
				_bombSprite.enabled = true;
			} else {
				_bombSprite.enabled = false;
			}

			_bombGauge.fillAmount = (float)_progressBomb / (int)SaveData.TIME_BOMB_CHARGE;
		}

		// The SP gauge follows the same rule but is not gated by bUseBomb.
		if(_progress != ScreenGame.spCount) {
			_progress = ScreenGame.spCount;

			if(_progress == (int)SaveData.TIME_SP_CHARGE) {
				_spSprite.enabled = true;
			} else {
				_spSprite.enabled = false;
			}

			_spGauge.fillAmount = (float)_progress / (int)SaveData.TIME_SP_CHARGE;
		}


		if(cntBomb != SaveData.bomb) {
			cntBomb = SaveData.bomb;
			_labelBomb.text = cntBomb.ToString();
		}
	}

	void OnBtnMenu()
	{
		_screen.OnMenu();
	}

	void OnBtnScreenShot()
	{
		// Pausing hides the HUD panel and shows _btnScreenShot; a second call restores both.
		ScreenGame.bPause = !ScreenGame.bPause;
		_btnScreenShot.SetActive(ScreenGame.bPause);
		_panelUI.SetActive(!ScreenGame.bPause);
	}

	void OnBtnBomb()
	{
		_screen.OnBomb(false);
	}

	void OnBtnSP()
	{
		_screen.OnSP();
	}
}
