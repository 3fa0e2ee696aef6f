using System.IO;
using UnityEngine;

/// <summary>
/// The player's saved state. Progress goes to savedata.dat and settings to setting.dat under
/// Application.persistentDataPath, each written field by field with a BinaryWriter.
/// </summary>
public class SaveData
{
	public enum Difficulty
	{
		EASY,
		NORMAL,
		HARD,
		CRAZY,
		HELL,
		XENO,
	}

	/// <summary>
	/// These counts fix the save file layout. save and load handle exactly this many high scores,
	/// striker entries and app flags, so changing one shifts every later field of existing files.
	/// </summary>
	public const int STRIKER_COUNT = 6;
	public const int STAGE_COUNT = 35;
	public const int APP_COUNT = 10;

	// 가격이 이 값 이상이면 다이아몬드 가격 (90000003 = 다이아 3개)
	const int DIAMOND_PRICE = 90000000;

	// 기체별, 레벨별 가격: [0] 은 구입 가격, [n] 은 레벨 n 으로 올리는 가격
	// 한 기체는 한 가지 화폐로만 판다 (UISelect.updateUI 가 구입 가격으로 화폐를 고른다)
	internal static readonly int[][] prices = {
		new int[] { 0, 500, 1000, 2000, 4000 },
		new int[] { 2000, 1000, 2000, 4000, 8000 },
		new int[] { 5000, 2000, 4000, 8000, 16000 },
		new int[] { 90000030, 90000003, 90000006, 90000009, 90000012 },
		new int[] { 90000050, 90000005, 90000010, 90000015, 90000020 },
		new int[] { 90000100, 90000010, 90000020, 90000030, 90000040 },
	};

	public static readonly SecureInt REWARD_GOLD = new SecureInt(1000);
	public static readonly SecureInt REWARD_GOLD_FBLOGIN = new SecureInt(2000);
	public static readonly SecureInt REWARD_GOLD_APPS = new SecureInt(1000);
	// 프레임 수
	public static readonly SecureInt TIME_SP_CHARGE = new SecureInt(240);
	public static readonly SecureInt TIME_BOMB_CHARGE = new SecureInt(480);
	public static readonly SecureInt BERSERKTIME = new SecureInt(50);

	public static string URL_RATEUS = "https://play.google.com/store/apps/details?id=com.example.game";

	// 진행 상황
	public static int money;
	public static int gems;
	public static int bomb;
	public static bool heart_plus;
	public static bool magnetic_plus;
	public static bool bUseBomb = true;
	public static int tutorial;
	public static int cur_stage;
	public static int cur_striker;
	public static int stageUnlocks;
	public static int[] stageHighScores;
	public static StrikerInfo[] strikerInfos;
	public static SecureInt endlessHighScore;
	public static SecureInt tmp_cur_stage_endless;
	public static SecureInt tmp_score;
	public static SecureInt inviteCnt;
	public static int playCnt;
	public static int dailyBonusCnt;
	public static int dailyBonusGetDay;
	public static double speedUPFactor = 1;
	public static bool appRate;
	public static bool appFacebook;
	public static bool appFacebookLogin;
	public static bool appHomepage;
	public static bool appRecommand;
	public static bool[] app;
	public static bool autoGPGLogin;

	// 설정
	public static string language;
	public static bool bOpenPrivacy;
	public static bool useVibration;

	/// <summary>
	/// reset runs first so the arrays and SecureInt objects exist, because load fills them in place
	/// rather than creating them.
	/// </summary>
	static SaveData()
	{
		reset();
	}

	static string pathSave
	{
		get { return Path.Combine(Application.persistentDataPath, "savedata.dat"); }
	}

	static string pathSetting
	{
		get { return Path.Combine(Application.persistentDataPath, "setting.dat"); }
	}

	// 새로 시작하는 플레이어의 상태: 기체 없이 튜토리얼이 쓰는 골드 (0번 구입 0, 0번 업그레이드, 1번 구입) 와 폭탄 3개, 첫 스테이지만 열려 있다
	static void reset()
	{
		// With the table above this is 500 + 2000 = 2500 gold.
		money = getPrice(0, 1) + getPrice(1, 0);
		gems = 0;
		bomb = 3;
		heart_plus = false;
		magnetic_plus = false;
		tutorial = 0;
		cur_stage = 0;
		cur_striker = 0;
		stageUnlocks = 1;
		stageHighScores = new int[STAGE_COUNT];
		strikerInfos = new StrikerInfo[STRIKER_COUNT];
		for( int i = 0; i < STRIKER_COUNT; ++i )
		{
			strikerInfos[i] = new StrikerInfo(i, -1);
		}
		endlessHighScore = new SecureInt(0);
		tmp_cur_stage_endless = new SecureInt(GameManager.ENDLESS_START_STAGE);
		tmp_score = new SecureInt(0);
		inviteCnt = new SecureInt(0);
		playCnt = 0;
		dailyBonusCnt = 0;
		dailyBonusGetDay = 0;
		appRate = false;
		appFacebook = false;
		appFacebookLogin = false;
		appHomepage = false;
		appRecommand = false;
		app = new bool[APP_COUNT];
		autoGPGLogin = false;

		language = string.Empty;
		bOpenPrivacy = true;
		useVibration = true;
	}

	/// <summary>
	/// Each file is read in exactly the order its save method writes it. A missing file keeps the
	/// reset values. A shorter file throws EndOfStreamException partway, and the fields read before
	/// that point stay set.
	/// </summary>
	public static void load()
	{
		if( File.Exists(pathSetting) )
		{
			BinaryReader r = new BinaryReader(new MemoryStream(File.ReadAllBytes(pathSetting)));
			language = r.ReadString();
			bOpenPrivacy = r.ReadBoolean();
			useVibration = r.ReadBoolean();
			Sounds.bMusic = r.ReadBoolean();
			Sounds.bEffect = r.ReadBoolean();
			Sounds.volumeMusic = r.ReadSingle();
			Sounds.volumeEffect = r.ReadSingle();
		}

		if( File.Exists(pathSave) )
		{
			BinaryReader r = new BinaryReader(new MemoryStream(File.ReadAllBytes(pathSave)));
			money = r.ReadInt32();
			gems = r.ReadInt32();
			bomb = r.ReadInt32();
			heart_plus = r.ReadBoolean();
			magnetic_plus = r.ReadBoolean();
			tutorial = r.ReadInt32();
			cur_stage = r.ReadInt32();
			cur_striker = r.ReadInt32();
			stageUnlocks = r.ReadInt32();
			for( int i = 0; i < stageHighScores.Length; ++i )
			{
				stageHighScores[i] = r.ReadInt32();
			}
			foreach( StrikerInfo info in strikerInfos )
			{
				info.level = r.ReadInt32();
				info.chargeEndTimeSec = r.ReadInt64();
			}
			endlessHighScore.Value = r.ReadInt32();
			tmp_cur_stage_endless.Value = r.ReadInt32();
			inviteCnt.Value = r.ReadInt32();
			playCnt = r.ReadInt32();
			dailyBonusCnt = r.ReadInt32();
			dailyBonusGetDay = r.ReadInt32();
			appRate = r.ReadBoolean();
			appFacebook = r.ReadBoolean();
			appFacebookLogin = r.ReadBoolean();
			appHomepage = r.ReadBoolean();
			appRecommand = r.ReadBoolean();
			for( int i = 0; i < app.Length; ++i )
			{
				app[i] = r.ReadBoolean();
			}
			autoGPGLogin = r.ReadBoolean();
		}
	}

	/// <summary>
	/// Builds the whole file in memory, then replaces savedata.dat in one write. tmp_score is never
	/// stored, and autoGPGLogin is refreshed here from the live login state.
	/// </summary>
	public static void save()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		w.Write(money);
		w.Write(gems);
		w.Write(bomb);
		w.Write(heart_plus);
		w.Write(magnetic_plus);
		w.Write(tutorial);
		w.Write(cur_stage);
		w.Write(cur_striker);
		w.Write(stageUnlocks);
		foreach( int score in stageHighScores )
		{
			w.Write(score);
		}
		foreach( StrikerInfo info in strikerInfos )
		{
			w.Write(info.level);
			w.Write(info.chargeEndTimeSec);
		}
		w.Write(endlessHighScore.Value);
		w.Write(tmp_cur_stage_endless.Value);
		w.Write(inviteCnt.Value);
		w.Write(playCnt);
		w.Write(dailyBonusCnt);
		w.Write(dailyBonusGetDay);
		w.Write(appRate);
		w.Write(appFacebook);
		w.Write(appFacebookLogin);
		w.Write(appHomepage);
		w.Write(appRecommand);
		foreach( bool b in app )
		{
			w.Write(b);
		}
		// 구글 플레이에 접속해 있으면 다음 실행 때 자동 로그인
		autoGPGLogin = MyGPGManager.s != null && MyGPGManager.s.isLoggedIn;
		w.Write(autoGPGLogin);
		w.Flush();
		File.WriteAllBytes(pathSave, ms.ToArray());
	}

	public static void saveSetting()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		w.Write(language);
		w.Write(bOpenPrivacy);
		w.Write(useVibration);
		w.Write(Sounds.bMusic);
		w.Write(Sounds.bEffect);
		w.Write(Sounds.volumeMusic);
		w.Write(Sounds.volumeEffect);
		w.Flush();
		File.WriteAllBytes(pathSetting, ms.ToArray());
	}

	// 저장 파일과 설정 파일을 지우고 처음 상태로 돌린다
	public static void delete()
	{
		// File.Delete does not throw when the file is absent.
		File.Delete(pathSave);
		File.Delete(pathSetting);
		reset();
		// reset leaves Sounds alone, so its defaults are set here.
		Sounds.bMusic = true;
		Sounds.bEffect = true;
		Sounds.volumeMusic = 1f;
		Sounds.volumeEffect = 1f;
	}

	// 클라우드에 올릴 진행 상황 파일
	public static byte[] loadBytes()
	{
		// Writes the current state first, so there is always a file to return.
		if( File.Exists(pathSave) == false )
		{
			save();
		}
		return File.ReadAllBytes(pathSave);
	}

	/// <summary>
	/// This only replaces the file. The static fields keep their values until load runs.
	/// </summary>
	public static void saveBytes(byte[] data)
	{
		File.WriteAllBytes(pathSave, data);
	}

	/// <summary>
	/// Only the run score is cleared; everything else carries over.
	/// </summary>
	public static void startGame()
	{
		tmp_score.Value = 0;
	}

	// 무한 모드는 tmp_cur_stage_endless, 도전 모드는 cur_stage (난이도*7 + 스테이지)
	static int getStageIndex()
	{
		return MyGlobal.bRealEndlessMode ? (int)tmp_cur_stage_endless : cur_stage;
	}

	/// <summary>
	/// There are seven stages per difficulty. Index 23 gives stage 2 (23 % 7) and difficulty 3 (23
	/// / 7).
	/// </summary>
	public static int getStage()
	{
		return getStageIndex() % 7;
	}

	public static MyGlobal.DIFFICULTY getDifficulty()
	{
		return (MyGlobal.DIFFICULTY)(getStageIndex() / 7);
	}

	public static bool isDiamond(int price)
	{
		return price >= DIAMOND_PRICE;
	}

	public static int getDiamondPrice(int price)
	{
		return price - DIAMOND_PRICE;
	}

	/// <summary>
	/// level runs from 0 to 4 and strikerIdx from 0 to 5; other values throw
	/// IndexOutOfRangeException. For example, getPrice(3, 0) is 90000030, which is a diamond price
	/// of 30.
	/// </summary>
	public static int getPrice(int strikerIdx, int level)
	{
		return prices[strikerIdx][level];
	}
}
