/*
 * Runs the stage select screen. When enabled it plays the home music, and on start it scrolls to
 * the saved difficulty. Button handlers pass a difficulty and stage number to ScreenStage.OnNext.
 * Other handlers go back, open settings or show a locked-stage message.
 */
using UnityEngine;


public class UIStage : UI
{
	/// <summary>
	/// Receives the back action and every stage choice.
	/// </summary>
	public ScreenStage _screen;
	public UIDraggablePanel _scroll;

    /// <summary>
    /// The music restarts on every enable, not just the first.
    /// </summary>
    void OnEnable()
    {
        Sounds.s.playMusic(Sounds.s.BGM_HOME);
    }

    void Start()
    {
        // Maps the five difficulties to a scroll fraction over four steps: EASY gives 0, HELL 1.
        float x = (int)SaveData.getDifficulty() / 4.0f;

        // ResetPosition applies the fraction set just before it; a stored value of 2 gives 0.5,
        // mid-scroll.
        _scroll.relativePositionOnReset = new Vector2( x,  0);

        _scroll.ResetPosition();
    }

    void OnBtnBack()
    {
        _screen.OnBack();
    }

    void OnBtnLocked()
    {
        UIMsgBox.show(Strings.s.ALERT_THE_STAGE_IS_LOCKED, UIMsgBox.BTNTYPE.OK);
    }

    /// <summary>
    /// HELL stages have their own locked message text.
    /// </summary>
    void OnBtnLockedHell()
    {
        UIMsgBox.show(Strings.s.ALERT_THE_STAGE_IS_LOCKED_HELL, UIMsgBox.BTNTYPE.OK);
    }

    void OnBtnOption()
    {
        UIManager.s.uiSetting.open();
    }


    /// <summary>
    /// OnBtnStage_d_n passes difficulty group d (0 EASY to 4 HELL) and stage n; each group's stage
    /// 0 handler comes last.
    /// </summary>
    void OnBtnStage_0_1()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.EASY, 1);
    }

    void OnBtnStage_0_2()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.EASY, 2);
    }

    void OnBtnStage_0_3()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.EASY, 3);
    }

    void OnBtnStage_0_4()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.EASY, 4);
    }

    void OnBtnStage_0_5()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.EASY, 5);
    }

    void OnBtnStage_0_6()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.EASY, 6);
    }

    void OnBtnStage_0_0()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.EASY, 0);
    }



    /// <summary>
    /// NORMAL group, stages 1 to 6, then 0.
    /// </summary>
    void OnBtnStage_1_1()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.NORMAL, 1);
    }

    void OnBtnStage_1_2()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.NORMAL, 2);
    }

    void OnBtnStage_1_3()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.NORMAL, 3);
    }

    void OnBtnStage_1_4()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.NORMAL, 4);
    }

    void OnBtnStage_1_5()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.NORMAL, 5);
    }

    void OnBtnStage_1_6()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.NORMAL, 6);
    }

    void OnBtnStage_1_0()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.NORMAL, 0);
    }


    /// <summary>
    /// HARD group, same layout.
    /// </summary>
    void OnBtnStage_2_1()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HARD, 1);
    }

    void OnBtnStage_2_2()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HARD, 2);
    }

    void OnBtnStage_2_3()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HARD, 3);
    }

    void OnBtnStage_2_4()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HARD, 4);
    }

    void OnBtnStage_2_5()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HARD, 5);
    }

    void OnBtnStage_2_6()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HARD, 6);
    }

    void OnBtnStage_2_0()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HARD, 0);
    }



    /// <summary>
    /// CRAZY group, same layout.
    /// </summary>
    void OnBtnStage_3_1()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.CRAZY, 1);
    }

    void OnBtnStage_3_2()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.CRAZY, 2);
    }

    void OnBtnStage_3_3()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.CRAZY, 3);
    }

    void OnBtnStage_3_4()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.CRAZY, 4);
    }

    void OnBtnStage_3_5()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.CRAZY, 5);
    }

    void OnBtnStage_3_6()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.CRAZY, 6);
    }

    void OnBtnStage_3_0()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.CRAZY, 0);
    }


    /// <summary>
    /// HELL group, same layout.
    /// </summary>
    void OnBtnStage_4_1()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HELL, 1);
    }

    void OnBtnStage_4_2()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HELL, 2);
    }

    void OnBtnStage_4_3()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HELL, 3);
    }

    void OnBtnStage_4_4()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HELL, 4);
    }

    void OnBtnStage_4_5()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HELL, 5);
    }

    void OnBtnStage_4_6()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HELL, 6);
    }

    void OnBtnStage_4_0()
    {
        _screen.OnNext(MyGlobal.DIFFICULTY.HELL, 0);
    }
}
