/*
 * Result screen shown when a stage ends. open fills the labels and grants the rewards in one pass.
 * The Next, Retry and Quit buttons then hand control to the ScreenBriefing in _screen, after a
 * possible rate-us prompt. In endless mode the score from UIGame is clamped, paid out as gold,
 * compared with the stored best, and sent to the server and the leaderboard. In stage mode a
 * failure pays nothing; a clear pays gems when stageHighScores[stage] is 0, gold when it is 1, and
 * nothing after that. Disabling the object hides the banner and the shared background that a clear
 * of stage 6 switches on.
 */
using UnityEngine;

public class UIBriefing : UI
{
	public ScreenBriefing _screen;
	public UILabel	_labelScore;
	public UILabel	_labelMoney;
	public UILabel	_labelTime;
	public UILabel	_labelStage;
	public UILabel	_labelBest;
	public UITexture	_photo;

    public UIButton _btnGPG;

	/// <summary>
	/// Endless score as displayed and reported; it is clamped to zero before any use.
	/// </summary>
	int scoreToReport = 0;
	public UILabel	_textArea;

    public override void open()
    {
		MyAdManager.s.showBanner(false);
		base.open();

		if(  _photo != null && MyFBManager.my_info.photo != null )
		{
			_photo.mainTexture = MyFBManager.my_info.photo;
			_photo.Update();
		}

		int     cur_stage = SaveData.getStage();
		int     stage     = SaveData.cur_stage;

		Sounds.s.stopMusic();

		if( MyGlobal.bRealEndlessMode )
		{
			Sounds.s.playEffect(Sounds.s.WIN);

			// The in-game score is truncated to an int, and a negative value becomes 0, so neither
			// the reward nor the reported score can go below zero.
			scoreToReport = (int)UIGame.s._score;
			if( scoreToReport < 0 )
				scoreToReport = 0;

			if( UISocial.s != null )
			{
                // UISocial's stored score is only ever raised here, never lowered.
                if (UISocial.s.myLastScore < scoreToReport)
                    UISocial.s.myLastScore = scoreToReport;
			}

			_labelScore.text = string.Format("{0:n0}", scoreToReport);

			// The multiplier is cast to int before multiplying, so any fraction is dropped; for
			// example a score of 1,200 with a multiplier of 2 pays 2,400 gold.
			int reward = scoreToReport * (int)ScreenGame.reward_multiplier;
			_labelMoney.text = Strings.s.icon_gold + " " + reward.ToString("n0");
			SaveData.money += reward;

			// The best is written through Value only when beaten, so an equal or lower score
			// leaves it unchanged.
			if( SaveData.endlessHighScore < scoreToReport )
				SaveData.endlessHighScore.Value = scoreToReport;

			_labelBest.text = string.Format("{0:n0}", (int)SaveData.endlessHighScore);

			// The server update needs a login, but the leaderboard report below is sent either
			// way.
			if( MyProtocol._bLogin )
				MyProtocol.s.request_UPDATE_USER( "score0" , scoreToReport , GameManager.s.striker.strikerInfo.idx , null );

			MySocialLeaderboardManager.s.reportScore("leaderboard_galaxy_falcon", scoreToReport);

			// One save covers the added gold and the new best.
			SaveData.save();

            // The logged event name is the stored endless stage minus 7; for example a stored 9
            // logs "stage2".
            int arcadeStage = (int)SaveData.tmp_cur_stage_endless - 7;

            MyFlurryManager.s.logEvent("stage" + arcadeStage);
		}
		else
		{
			// Shows the stored value for this stage before this clear changes it below.
			_labelBest.text = string.Format("{0:n0}", SaveData.stageHighScores[stage] );
			if( GameManager.s.isFailed == true )
			{
				Sounds.s.playEffect(Sounds.s.FAIL);
				_labelStage.text = Strings.getByName( "stage" + SaveData.getStage() );
				_labelScore.text = "0";
				_labelMoney.text = Strings.s.n_a;
			}
			else
			{
                // Only a clear of stage 6 switches the background on; OnDisable switches it off
                // again.
                if (SaveData.getStage() + 1 == 7)
                {
                    UIManager.s.uiBackground.SetActive(true);
                }
				Sounds.s.playEffect(Sounds.s.WIN);
				
				_labelStage.text = Strings.getByName( "stage" + SaveData.getStage() );

				// A value of 0 means the stage was never cleared: gems equal the difficulty's
				// numeric value, except XENO, which pays 5.
				if( SaveData.stageHighScores[stage] == 0 )
				{
					int gem = (int)SaveData.getDifficulty();
					if( gem == (int)SaveData.Difficulty.XENO )
						gem = 5;

					SaveData.gems += gem;

					_labelMoney.text = Strings.s.icon_gem + " " + gem.ToString("n0");
				}
				else if( SaveData.stageHighScores[stage] == 1 )
				{
					int gold = MyGlobal.getChallengeGoldReward( SaveData.getDifficulty() );

					SaveData.money += gold;
					
					_labelMoney.text = Strings.s.icon_gold + " " + gold.ToString("n0");
				}
				else
				{
					_labelMoney.text = Strings.s.n_a;
				}

				// The value advances 0 to 1 or 1 to 2 and stops at 2, so each stage pays at most
				// two rewards; the save runs only when a reward was just given.
				if( SaveData.stageHighScores[stage] < 2 )
				{
					if( SaveData.stageHighScores[stage] < 1 )
						SaveData.stageHighScores[stage] = 1;
					else
						SaveData.stageHighScores[stage]	= 2;
					
					SaveData.save();
				}

				
				
				MyFlurryManager.s.logEvent("challenge " + SaveData.getDifficulty() + "-" +  SaveData.getStage() + " clear");
			}
		}
		
		if( _btnGPG != null )
		{
			_btnGPG.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Counts endless plays and shows a rate prompt at the 5th and 10th while appRate is false. It
	/// returns true as soon as the box is shown, so the caller drops its own navigation and the
	/// player must press again. OK on the prompt opens the store URL, sets appRate, pays
	/// REWARD_GOLD, and replaces the box with a reward notice.
	/// </summary>
	bool checkRateUs()
	{
		if( MyGlobal.bRealEndlessMode )
		{
			// The counter stops rising at 32767.
			if( SaveData.playCnt < 32767 )
			{
				SaveData.playCnt ++;
				SaveData.save();
			}
		}

		// The prompt appears only in endless mode, where playCnt goes up, when it is exactly 5 or 10.
		if( MyGlobal.bRealEndlessMode && SaveData.appRate == false && ( SaveData.playCnt == 5 || SaveData.playCnt == 10 ) )
 		{
                UIMsgBox.show(Strings.s.please_rate_us, UIMsgBox.TYPE.OK_CANCEL, (UIMsgBox.BTN btn) =>
                {
                    if (btn == UIMsgBox.BTN.OK )
                    {
                        Application.OpenURL(SaveData.URL_RATEUS);
						
						SaveData.appRate	= true;
						SaveData.save();
						
						MyFlurryManager.s.logEvent("reward rate");
						
						SaveData.appRate = true;
						
						SaveData.money += (int)SaveData.REWARD_GOLD;
						
						UIMsgBox.closeWindowImmediately();
						SaveData.save();
						UIMsgBox.show(string.Format(Strings.s.reward_is_given, Strings.s.icon_gold + SaveData.REWARD_GOLD.ToString("n0")), UIMsgBox.TYPE.REWARD, (UIMsgBox.BTN btn2)=>
						{}, 1, 1.4f);
                    }
                }, 1, 0);
                return true;
        }

        return false;
	}

	/// <summary>
	/// Each navigation button first lets checkRateUs take over the press.
	/// </summary>
	void OnBtnNext()
	{
		if(checkRateUs())
			return;

        _screen.OnNext();
    }

    void OnBtnRetry()
	{
		if(checkRateUs())
			return;

        _screen.OnRetry();
    }

    void OnBtnQuit()
	{
		if(checkRateUs())
			return;

		_screen.OnQuit();
    }

    void OnBtnShop()
    {
        // The banner is hidden before the shop opens over this screen.
        MyAdManager.s.hideBanner();
        UIManager.s.uiShop.open();
    }

	void OnDisable()
	{
		MyAdManager.s.hideBanner();
		UIManager.s.uiBackground.SetActive(false);
	}

	public void setStory( string story )
	{
		_textArea.text = story;
	}
}
