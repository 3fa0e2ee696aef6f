using System;
using UnityEngine;

/// <summary>
/// Scene singleton holding the prefabs, materials and cameras set in the inspector, the language
/// names and the build flags, plus the global game state and time helpers.
/// </summary>
public class MyGlobal : MonoBehaviour
{
	public enum DIFFICULTY
	{
		EASY = 0,
		NORMAL,
		HARD,
		CRAZY,
		HELL,
	}

	public static MyGlobal s;

	public static bool bRealEndlessMode = false;
	public static SecureBool isCheatMode = new SecureBool(false);
	public static SecureBool isInvincible = new SecureBool(false);

	// 랭킹 기간: 이번 달, 그리고 이번 달이 끝나는 시각 (epoch 초)
	public static int currentMonth;
	public static long endlessEndTimeSec;

	// build flags
	public bool useExpire = true;
	public bool useCheatMode = false;
	public bool useNaverAPI = false;

	public bool bFromRealGame = false;

	// language names, as listed in the language popup
	public string ENGLISH = "English";
	public string KOREAN = "한국어";
	public string JAPANEASE = "日本語";
	public string GERMAN = "Deutsch";
	public string CHINEASE1 = "简体中文";
	public string CHINEASE2 = "繁體中文";

	public string themeRootPath = "theme/";
	public string themeImgPath = "img/";
	public string bgImgPath = "bg/";

	public Color colorDamage = Color.red;
	public Color colorMoney = Color.yellow;

	public GameObject unit2D;
	public Material matUnit;
	public Material matUnitAttack;
	public Material matAdditive;
	public Material matMultiply;

	public GameObject fx_destroy;
	public GameObject fx_bang;
	public GameObject fx_trail;
	public GameObject fx_magnet;
	public GameObject fx_levelup;
	public GameObject fx_leveldown;
	public GameObject fx_number;
	public GameObject fx_killmark0;
	public GameObject fx_killmark1;
	public GameObject fx_killmark2;
	public GameObject light;

	public Camera uiCamera;
	public Camera mainCamera;
	public GameObject uiGoalStar;

	void Awake()
	{
		s = this;
	}

	// 로그인 없이도 랭킹 기간을 이번 달로 유지한다. LateUpdate 라서 기간이 끝난 프레임에는
	// UIRanking.Update 가 먼저 순위를 초기화하고 화면을 한 번 다시 연다.
	void LateUpdate()
	{
		if( getCurrentTimeSec() >= endlessEndTimeSec )
		{
			updateRankingPeriod();
		}
	}

	public static long getCurrentTimeSec()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public static int getSec2Day(long sec)
	{
		return (int)(sec / 86400);
	}

	// 날짜가 바뀌었고 보너스를 10번 미만 받았으면 보너스 창을 연다
	public static bool checkDailyBonus()
	{
		if( SaveData.dailyBonusCnt < 10 && getSec2Day(getCurrentTimeSec()) > SaveData.dailyBonusGetDay )
		{
			UIManager.s.uiDailyBonus.open();
			return true;
		}
		return false;
	}

	// 도전 모드를 두 번째 깼을 때 받는 골드
	public static int getChallengeGoldReward(DIFFICULTY difficulty)
	{
		return ((int)difficulty + 1) * 500;
	}

	public static int getCurrentMonth()
	{
		return DateTime.UtcNow.Month;
	}

	public static void updateRankingPeriod()
	{
		DateTime now = DateTime.UtcNow;
		currentMonth = now.Month;
		DateTime end = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(1);
		endlessEndTimeSec = new DateTimeOffset(end).ToUnixTimeSeconds();
	}
}
