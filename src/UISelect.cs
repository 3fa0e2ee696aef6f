/*
 * Drives the striker selection screen: picking a ship, buying or upgrading it with gold or gems,
 * paying to skip a charge wait, and counting down into a stage. updateUI is the single refresh
 * point and saves SaveData on each call. It recomputes _upgradePrice from the current
 * GameManager.s.striker, and OnBtnSelect, OnBtnUpgrade, OnBtnStartGame and cbUpgrade then read
 * that value for prices and affordability. isCountStart is set by delayStartGame and cleared in
 * open, and it freezes selection during the countdown. Tutorial steps and tips are started by
 * Invoke with method names, so those methods must keep their names.
 */
using UnityEngine;
using System.Collections;

public class UISelect : UI {
	//info
	public ScreenSelect _screen;
	public UICharge _UICharge;
	public UILabel _labelStage;
	public UILabel _labelInfo;
	public UILabel _labelName;
	public UILabel _labelSkillName;
	public UILabel _labelBombName;
	public UILabel _labelLV;
	public UILabel _labelPrice;
	public UILabel _labelUpgradePrice;
	public UILabel _labelBuyPrice;
	public UILabel _labelDPS;

	public UIButton _btnGPG;
	public UIButton _btnPreview;
	public UIButton _btnChallenge;
	public UIButton _btnUpgrade;
	public UIButton _btnBuy;
	public UIButtonMessage _btnStart;
	public GameObject _block;
	public TweenColor _tweenBuy;
	public TweenColor _tweenUpgrade;
	/// <summary>
	/// Price of the next purchase for the shown striker: its buy price while unpurchased, 0 at max
	/// level, else the next level's price. It is only valid after updateUI has run for that
	/// striker.
	/// </summary>
	int _upgradePrice;

	/// <summary>
	/// One button per striker, indexed like SaveData.cur_striker and strikerInfo.idx; the loops in
	/// updateUI and openTip0 walk STRIKER_COUNT entries.
	/// </summary>
	public ShipSelectButton[] _selectButtons = new ShipSelectButton[SaveData.STRIKER_COUNT];

	//sideWeapon
	public UIButton _btnSideWeapon;
	public UILabel _lableSideWeapon;
	public TweenColor _tweenSideWeapon;
	public Fx_Particle _fxSideWeapon;
	public UISprite _checkSideWeapon;

	//magnet
	public UIButton _btnMagnet;
	public UILabel _lableMagnet;
	public TweenColor _tweenMagnet;
	public Fx_Particle _fxMagnet;
	public UISprite _checkMagnet;

	//money
	public UILabel _labelMoney;
	public Fx_Particle _fxMyMoney;
	public UILabel _labelDiamond;
	public Fx_Particle _fxMyDiamond;

	public override void open() {
		base.open();

		// Cleared before the selection below, so a countdown left from an earlier visit does not
		// turn that selection into a bare refresh.
		isCountStart = false;

		Sounds.s.playMusic(Sounds.s.BGM_HOME);
		
		_block.SetActive(false);
		_UICharge.gameObject.SetActive(false);
		setStageInfoText();

		//초기셋팅
		OnBtnSelect(_selectButtons[SaveData.cur_striker].gameObject);

		// Closes any box just opened, including the not-purchased prompt that OnBtnSelect raises
		// for an unbought ship, so the screen opens without it.
		UIMsgBox.closeWindowImmediately();

		//real endless
		if(_btnGPG != null && MyGlobal.bRealEndlessMode) {
			_btnGPG.gameObject.SetActive(true);
		}

		//tutorial
		if(SaveData.tutorial > 5) {
			// Tips run only once the tutorial value is above 5, and openTip1 is skipped in real
			// endless mode once playCnt reaches 5. Invoke finds these methods by their string
			// names.
			Invoke("openTip0", 0.5f);
			if(MyGlobal.bRealEndlessMode == false || SaveData.playCnt < 5) {
				Invoke("openTip1", 4.0f);
			}
		}
		else {
			Invoke("startTutorial", 0.1f);
		}

		//기존 버튼은 제거
		_btnChallenge.gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs the tutorial step selected by SaveData.tutorial (0 to 5). Each step points UITutorial
	/// at a control, and its callback calls back into this method, which picks its case from
	/// whatever SaveData.tutorial holds at that time. Steps 1 to 3 chain two prompts, first the
	/// button and then the message box's OK. Case 5 passes no callback, so the chain stops there,
	/// and any other value does nothing.
	/// </summary>
	void startTutorial() {
		switch (SaveData.tutorial) {
		case 0:
			UITutorial.s.open(0, Strings.s.tutorial_0, null, delegate() {
				startTutorial();
			});
			break;
		case 1:
			OnBtnSelect(_selectButtons[0].gameObject);
			// Removes the not-purchased prompt that OnBtnSelect may have shown, before the buy
			// button is highlighted.
			UIMsgBox.closeWindowImmediately();
			UITutorial.s.open(1, Strings.s.tutorial_1, _btnBuy.gameObject, delegate() {
				UITutorial.s.open(1, Strings.s.tutorial_1, UIMsgBox.s._OK1.gameObject, delegate() {
					Invoke("startTutorial", 0.01f);
				}, 0);
			}, 0);
			break;
		case 2:
			OnBtnSelect(_selectButtons[0].gameObject);
			UIMsgBox.closeWindow();
			UITutorial.s.open(2, Strings.s.tutorial_2, _btnUpgrade.gameObject, delegate() {
				UITutorial.s.open(2, Strings.s.tutorial_2, UIMsgBox.s._OK1.gameObject, delegate() {
					Invoke("startTutorial", 0.01f);
				}, 0);
			}, 0);
			break;
		case 3:
			// Step 3 switches to the second striker so a second purchase can be shown.
			OnBtnSelect(_selectButtons[1].gameObject);
			UIMsgBox.closeWindow();
			UITutorial.s.open(3, Strings.s.tutorial_3, _btnBuy.gameObject, delegate() {
				UITutorial.s.open(3, Strings.s.tutorial_3, UIMsgBox.s._OK1.gameObject, delegate() {
					Invoke("startTutorial", 0.01f);
				}, 0);
			}, 0);
			break;
		case 4:
			UIMsgBox.closeWindow();
			UITutorial.s.open(4, Strings.s.tutorial_4, _selectButtons[0].gameObject, delegate() {
				Invoke("startTutorial", 0.1f);
			}, 0);
			break;
		case 5:
			OnBtnSelect(_selectButtons[0].gameObject);
			UIMsgBox.closeWindow();
			UITutorial.s.open(5, Strings.s.tutorial_5, _btnStart.gameObject);
			break;
		}
	}

	/// <summary>
	/// Plays a ready effect on each striker whose button reports canGo, counts them, then shows a
	/// welcome message based on that count. The effects still play when a later check returns
	/// early: a daily bonus being shown, no loaded stage or an open message box. Example: in real
	/// endless mode with 3 ready strikers, ALERT_WELCOME_CAPTAIN_READY is formatted with 3; with 0,
	/// the not-ready message shows and the challenge button appears.
	/// </summary>
	void openTip0() {
		// Invoke still fires if the screen was closed during the delay, so the tip is dropped
		// while the screen is inactive.
		if(gameObject.activeInHierarchy == false)
			return;

		int numOfReadyStiker = 0;
		for (int i = 0; i < SaveData.STRIKER_COUNT; i ++) {
			if (_selectButtons [i].canGo ()) {
				if(SaveData.tutorial > 5) {
					_selectButtons[i].fx_event.PlayEffect();
				}
				numOfReadyStiker++;
			}
		}

		if(MyGlobal.checkDailyBonus()) {
			return;
		}

		if(_screen == null || _screen._screenGame.bStageLoaded == false || UIMsgBox.isOpen() == true) {
			return;
		}

		if(MyGlobal.bRealEndlessMode) {
			if (numOfReadyStiker == 1) {
				UIMsgBox.show(Strings.s.ALERT_WELCOME_CAPTAIN_READY_ONE, 0);
			} else if (numOfReadyStiker > 1) {
				UIMsgBox.show (string.Format (Strings.s.ALERT_WELCOME_CAPTAIN_READY, numOfReadyStiker), 0);
			} else {
				UIMsgBox.show (string.Format (Strings.s.ALERT_WELCOME_CAPTAIN_NOTREADY), 0);

				// The challenge button, hidden in open, appears only when no striker is ready.
				_btnChallenge.gameObject.SetActive(true);
			}
		}
		else {
			UIMsgBox.show (string.Format (Strings.s.ALERT_WELCOME_CAPTAIN_TRAINING), 1);
		}
	}

	/// <summary>
	/// Fires 4 seconds after open, and is skipped if the screen is hidden, another box is up or the
	/// shop is showing, so it does not stack on those.
	/// </summary>
	void openTip1() {
		if(gameObject.activeSelf == false || UIMsgBox.isOpen() == true || UIManager.s.uiShop.gameObject.activeSelf == true) {
			return;
		}

		if(MyGlobal.bRealEndlessMode) {
			UIMsgBox.show (string.Format (Strings.s.ALERT_TIP_FIGHT0), 1);
		}
		else {
			UIMsgBox.show (string.Format (Strings.s.ALERT_TIP_TRAINING0), 1);
		}
	}

	/// <summary>
	/// Real endless mode shows no stage name; otherwise the label is looked up by the key "stage"
	/// plus the stage number, e.g. "stage3".
	/// </summary>
	void setStageInfoText() {
		if(MyGlobal.bRealEndlessMode) {
			_labelStage.text = string.Empty;
		}
		else {
			_labelStage.text = Strings.getByName("stage" + SaveData.getStage());
		}
	}

	/// <summary>
	/// Refreshes every label and button for GameManager.s.striker, recomputes _upgradePrice and
	/// ends with SaveData.save, so each refresh also persists data. Code that changes money, gems,
	/// level or selection relies on this call to keep the labels and _upgradePrice consistent.
	/// </summary>
	public void updateUI() {
		UnitStriker s = GameManager.s.striker;
		_labelName.text = s.name;
		_labelSkillName.text = s.skillName;
		_labelBombName.text = s.bombName;
		// A level below 0 shows no level text; otherwise the level is shown one-based, e.g. level
		// 0 shows "LV. 1".
		_labelLV.text = (s.strikerInfo.level < 0 ? string.Empty : "LV. " + (s.strikerInfo.level + 1));

		// _labelPrice always shows the buy price, even once the ship is owned. isDiamond decides
		// whether it is shown in gems through getDiamondPrice or as plain gold.
		bool bIsDiamond = SaveData.isDiamond(s.strikerInfo.price);
		if(bIsDiamond) {
			_labelPrice.text = string.Format("{0} {1}", Strings.s.icon_gem, SaveData.getDiamondPrice(s.strikerInfo.price).ToString("n0"));
		}
		else {
			_labelPrice.text = string.Format("{0} {1}", Strings.s.icon_gold, s.strikerInfo.price.ToString("n0"));
		}

		// Buy price while unpurchased, 0 at max level, else getPrice for level + 1; e.g. a striker
		// at level 2 is quoted the level 3 price.
		if(s.strikerInfo.isPurchased() == false) {
			_upgradePrice = s.strikerInfo.price;
		}
		else if(s.strikerInfo.isMaxLevel()) {
			_upgradePrice = 0;
		}
		else {
			_upgradePrice = SaveData.getPrice(s.strikerInfo.idx, s.strikerInfo.level + 1);
		}

		if(s.strikerInfo.isMaxLevel()) {
			// Both labels share one text, because only one of the two buttons is shown below.
			_labelUpgradePrice.text = _labelBuyPrice.text = Strings.s.max_level;
		}
		else if(SaveData.isDiamond(_upgradePrice)) {
			_labelUpgradePrice.text = _labelBuyPrice.text = string.Format("{0} {1}", Strings.s.icon_gem, SaveData.getDiamondPrice(_upgradePrice).ToString("n0"));
		}
		else {
			_labelUpgradePrice.text = _labelBuyPrice.text = string.Format("{0} {1}", Strings.s.icon_gold, _upgradePrice.ToString("n0"));
		}

		_labelMoney.text = string.Format("{0} {1}", Strings.s.icon_gold, SaveData.money.ToString("n0"));
		_labelDiamond.text = string.Format("{0} {1}", Strings.s.icon_gem, SaveData.gems.ToString("n0"));

		for (int i = 0; i < SaveData.STRIKER_COUNT; i ++) {
			_selectButtons[i].UpdateInfo();
		}

		// Unpurchased ships show only Buy, while owned ones show only Upgrade, which is disabled
		// at max level.
		if(s.strikerInfo.isPurchased() == false) {
			_btnBuy.gameObject.SetActive(true);
			_btnUpgrade.gameObject.SetActive(false);

			_btnBuy.isEnabled = true;
		}
		else {
			_btnBuy.gameObject.SetActive(false);
			_btnUpgrade.gameObject.SetActive(true);

			_btnUpgrade.isEnabled = !s.strikerInfo.isMaxLevel();
		}

		//side weapon
		_lableSideWeapon.text = SaveData.bomb.ToString();
		// A bomb stock of 0 or less starts the side weapon tween; otherwise the tween is set back
		// to white before stopping, so it does not stay tinted.
		if(SaveData.bomb <= 0) {
			_tweenSideWeapon.enabled = true;
		}
		else {
			_tweenSideWeapon.color = Color.white;
			_tweenSideWeapon.enabled = false;
		}
		
		// Preview is offered for unowned ships, while the side weapon and magnet need an owned
		// ship.
		_btnPreview.gameObject.SetActive(s.strikerInfo.isPurchased() == false);
		_btnSideWeapon.gameObject.SetActive(s.strikerInfo.isPurchased());
		_btnMagnet.isEnabled = s.strikerInfo.isPurchased();

		_checkSideWeapon.enabled = (SaveData.bUseBomb && s.strikerInfo.isPurchased());

		// Drives the pulse on the Buy and Upgrade tweens and stays false at max level.
		bool bCanUpgrade = false;
		if(s.strikerInfo.isMaxLevel() == false) {
			if(SaveData.isDiamond(_upgradePrice)) {
				// Currency is chosen by _upgradePrice, as cbUpgrade does.
				if(SaveData.gems >= SaveData.getDiamondPrice(_upgradePrice)) {
					bCanUpgrade = true;
				}
			}
			else {
				if(SaveData.money >= _upgradePrice) {
					bCanUpgrade = true;
				}
			}
		}

		// Only a tween whose object is active is touched, and a stopped tween is set back to
		// white.
		if(_tweenBuy.gameObject.active) {
			if(bCanUpgrade) {
				_tweenBuy.enabled = true;
			}
			else {
				_tweenBuy.color = Color.white;
				_tweenBuy.enabled = false;
			}
		}

		if(_tweenUpgrade.gameObject.active) {
			if(bCanUpgrade) {
				_tweenUpgrade.enabled = true;
			}
			else {
				_tweenUpgrade.color = Color.white;
				_tweenUpgrade.enabled = false;
			}
		}

		SaveData.save();
	}

	/// <summary>
	/// cur_striker changes only when the screen accepts the selection; otherwise the saved choice
	/// stays.
	/// </summary>
	void selectStriker(int idx) {
		if(_screen.OnSelectStriker(idx)) {
			SaveData.cur_striker = idx;
		}
	}

	/// <summary>
	/// True from delayStartGame until the next open; while it is set, OnBtnSelect only refreshes
	/// instead of switching strikers.
	/// </summary>
	bool isCountStart = false;
	/// <summary>
	/// Selects the striker whose button is src, hides that button's background and shows every
	/// other one, then refreshes. For an unbought ship it also offers a purchase, answered by
	/// cbUpgrade. updateUI must run before that prompt, because the prompt reads _upgradePrice for
	/// the newly selected ship.
	/// </summary>
	public void OnBtnSelect(GameObject src) {
		if(isCountStart) {
			updateUI();
			return;
		}
		
		for (int i = 0; i < _selectButtons.Length; i ++) {
			if (src.gameObject == _selectButtons[i].gameObject) {
				selectStriker (i);
				_selectButtons [i]._background.SetActive (false);
			} else {
				_selectButtons [i]._background.SetActive (true);
			}
		}
		
		updateUI();

		if(GameManager.s.striker.strikerInfo.isPurchased() == false) {
			if(SaveData.isDiamond(_upgradePrice)) {
				UIMsgBox.show(string.Format(Strings.s.ALERT_NOT_PURCHASED_SHIP, GameManager.s.striker.name, Strings.s.icon_gem, SaveData.getDiamondPrice(_upgradePrice).ToString("n0")), 6, cbUpgrade);
			}
			else {
				UIMsgBox.show(string.Format(Strings.s.ALERT_NOT_PURCHASED_SHIP, GameManager.s.striker.name, Strings.s.icon_gold, _upgradePrice.ToString("n0")), 6, cbUpgrade);
			}
		}

		GameManager.s.striker.initShowcase();
	}

	public void OnBtnStartGame() {
		// Ignores taps made with more than one finger down.
		if (Input.touchCount > 1)
			return;

		//enough money?
		bool bCanStart = false;

		if(GameManager.s.striker.strikerInfo.isPurchased() == false) {
			if(SaveData.isDiamond(_upgradePrice)) {
				UIMsgBox.show(string.Format(Strings.s.ALERT_NOT_PURCHASED_SHIP, GameManager.s.striker.name, Strings.s.icon_gem, SaveData.getDiamondPrice(_upgradePrice).ToString("n0")), 6, cbUpgrade);
			}
			else {
				UIMsgBox.show(string.Format(Strings.s.ALERT_NOT_PURCHASED_SHIP, GameManager.s.striker.name, Strings.s.icon_gold, _upgradePrice.ToString("n0")), 6, cbUpgrade);
			}
		}
		else {
			// bShowCharge on the striker's button decides whether a charge wait blocks the start.
			// Unbought ships get the purchase prompt instead, and charging ones may start now for
			// priceToGo gems. Example: with priceToGo 1 and 0 gems, OK leads to the not-enough
			// prompt and then to the shop; with 1 gem or more, one gem is taken and the countdown
			// begins.
			if(_selectButtons[GameManager.s.striker.strikerInfo.idx].bShowCharge == false) {
				bCanStart = true;
			}
			else {
				int priceToGo = 1;
				UIMsgBox.show(string.Format(Strings.s.ALERT_NEED_CHARGE, GameManager.s.striker.name, Strings.s.icon_gem, priceToGo), 6, delegate(UIMsgBox.BTN btn) {
					if(btn == UIMsgBox.BTN.OK) {
						if(SaveData.gems >= priceToGo) {
							if(SaveData.tutorial > 5) {
								_selectButtons[GameManager.s.striker.strikerInfo.idx].fx_event.PlayEffect();
							}
							SaveData.gems -= priceToGo;
							
							delayStartGame();
						}
						else {
							UIMsgBox.show(Strings.s.ALERT_NOT_ENOUGH_GEM, 6, cbNotEnoughMoney);
						}
					}
				});
			}
		}

		if(bCanStart) {
			delayStartGame();
		}
	}

	/// <summary>
	/// Locks selection, shows the countdown box, then starts the stage after 2 seconds through
	/// startGame.
	/// </summary>
	void delayStartGame() {
		isCountStart = true;
		
		UIMsgBox.show("5.4.3.2.1", 1, null, 3);
		StartCoroutine(startGame(2));
	}
	
	/// <summary>
	/// Turns on _block, sets the charge end time in real endless mode, refreshes and saves through
	/// updateUI, plays the go sound, and calls _screen.OnStartGame only after delay seconds.
	/// </summary>
	IEnumerator startGame(float delay) {
		_block.active = true;

		if(MyGlobal.bRealEndlessMode) {
			// Set before updateUI runs, so the save that updateUI ends with comes after this
			// change.
			GameManager.s.striker.strikerInfo.setChargeEndTime();
		}

		updateUI();

		Sounds.s.playEffect(Sounds.s.GO);
		
		yield return new WaitForSeconds(delay);
		_screen.OnStartGame();
	}
	
	public void OnBtnBack() {
		_screen.OnBack();
	}

	public void OnBtnPreview() {
		_btnPreview.gameObject.SetActive(false);
		GameManager.s.striker.startShowCasePreview();
	}

	public void OnBtnChallenge() {
		_screen.OnChallenge();
	}

	/// <summary>
	/// Called when a preview ends; it brings the preview button back only for an unbought ship.
	/// </summary>
	public void OnStopShowCasePreview() {
		if(GameManager.s.striker.strikerInfo.isPurchased() == false) {
			_btnPreview.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Asks to confirm spending _upgradePrice, using the buy wording while the Buy button is
	/// active; OK goes to cbUpgrade.
	/// </summary>
	public void OnBtnUpgrade() {
		if(GameManager.s.striker.strikerInfo.isMaxLevel()) {
			UIMsgBox.show(Strings.s.ALERT_MAX_LEVEL_ALREADY, 1);
		}
		else {
			string msg = Strings.s.ALERT_CHECK_UPGRADE;
			if(_btnBuy.gameObject.active) {
				msg = Strings.s.ALERT_CHECK_BUY;
			}

			if(SaveData.isDiamond(_upgradePrice)) {
				UIMsgBox.show(string.Format(msg, GameManager.s.striker.name, Strings.s.icon_gem, SaveData.getDiamondPrice(_upgradePrice).ToString("n0")), 6, cbUpgrade);
			}
			else {
				UIMsgBox.show(string.Format(msg, GameManager.s.striker.name, Strings.s.icon_gold, _upgradePrice.ToString("n0")), 6, cbUpgrade);
			}
		}
	}

	public void OnBtnMagnet() {
		_UICharge.open(UICharge.CHARGEMODE.MAGNET);
	}

	public void OnBtnSideWeapon() {
		_UICharge.open(UICharge.CHARGEMODE.BOMB);
	}

	/// <summary>
	/// On OK, checks that current gems or gold cover _upgradePrice and shows a buy or upgrade
	/// message chosen from the level before upgrading, then calls upgradeLevel. Currency is taken
	/// only after upgradeLevel returns true; the charge end time is then cleared and updateUI
	/// recomputes prices and saves. Example: at level 0 the message names level 2, the one-based
	/// level after the upgrade.
	/// </summary>
	void cbUpgrade(UIMsgBox.BTN btn) {
		if(btn == UIMsgBox.BTN.OK) {
			bool bIsDiamond = SaveData.isDiamond(_upgradePrice);
			if((bIsDiamond && SaveData.gems >= SaveData.getDiamondPrice(_upgradePrice)) || (bIsDiamond == false && SaveData.money >= _upgradePrice)) {
				if(GameManager.s.striker.strikerInfo.level < 0) {
					//Flurry
					MyFlurryManager.s.logEvent("ship" + GameManager.s.striker.strikerInfo.idx);
					
					UIMsgBox.show(string.Format(Strings.s.ALERT_CONGRATULATION_BUY_SHIP, GameManager.s.striker.name));
				}
				else {
					UIMsgBox.show(string.Format(Strings.s.ALERT_CONGRATULATION_UPGRADE_SHIP, GameManager.s.striker.name, GameManager.s.striker.strikerInfo.level + 2));
				}
				
				if(GameManager.s.striker.upgradeLevel()) {
					if(GameManager.s.striker.strikerInfo.isMaxLevel()) {
						//Flurry
						MyFlurryManager.s.logEvent("ship" + GameManager.s.striker.strikerInfo.idx + " max");
					}
					
					if(SaveData.tutorial > 5) {
						_selectButtons [GameManager.s.striker.strikerInfo.idx].fx_event.PlayEffect ();
					}

					if(bIsDiamond) {
						SaveData.gems -= SaveData.getDiamondPrice(_upgradePrice);
					}
					else {
						SaveData.money -= _upgradePrice;
					}
					
					GameManager.s.striker.strikerInfo.clearChargeEndTime();
					
					updateUI();
				}
				else {
					// When upgradeLevel returns false nothing is charged, and Debug.Break pauses
					// the editor player.
					UIMsgBox.show("UPGRADE ERROR!!!");
					Debug.Break();
				}
			}
			else {
				UIMsgBox.show(Strings.s.ALERT_NOT_ENOUGH_GOLD, 6, cbNotEnoughMoney);
			}
		}
	}
	
	void OnBtnOption() {
		UIManager.s.uiSetting.open();
	}

	public void OnBtnBuyCoin() {
		UIManager.s.uiShop.open();
	}

	/// <summary>
	/// Answer to the not-enough prompts: OK opens the shop.
	/// </summary>
	public void cbNotEnoughMoney (UIMsgBox.BTN btn) {
		if(btn == UIMsgBox.BTN.OK) {
			OnBtnBuyCoin();
		}
	}

	//money effect
	public void effectMoney(int money) {
		// Positive amounts get a leading "+", negatives keep their "-" and 0 shows as "0"; e.g. 50
		// shows "+50" and -20 shows "-20".
		FxNumber.PlayEffect(Color.yellow, _fxMyMoney.transform.position, string.Format("{0} {1}", Strings.s.icon_gold, money > 0 ? "+" + money.ToString() : money.ToString()));
		_fxMyMoney.PlayEffect();
	}

	//diamond effect
	public void effectDiamond(int diamond) {
		FxNumber.PlayEffect(Color.white, _fxMyDiamond.transform.position, string.Format("{0} {1}", Strings.s.icon_gem, diamond > 0 ? "+" + diamond.ToString() : diamond.ToString()));
		_fxMyDiamond.PlayEffect();
	}
	
	//sideweapon effect
	public void effectSideWeapon(int num) {
		FxNumber.PlayEffect(MyGlobal.s.colorMoney, _fxSideWeapon.transform.position, num > 0 ? "+" + num.ToString() : num.ToString());
		_fxSideWeapon.PlayEffect();
	}

	//magnet effect
	public void effectMagnet(int num) {
		FxNumber.PlayEffect(MyGlobal.s.colorMoney, _fxMagnet.transform.position, num > 0 ? "+" + num.ToString() : num.ToString());
		_fxMagnet.PlayEffect();
	}

	/// <summary>
	/// Rewrites the DPS label every frame from GameManager.s.DPS.
	/// </summary>
	public void Update() {
		_labelDPS.text = "DPS: " + GameManager.s.DPS.ToString("n0");
	}
}
