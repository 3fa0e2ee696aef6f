/*
 * Holds the game's shared state: the current screen, the striker and other units, the per-category
 * unit lists and a damage-per-second counter. The constructor stores itself in the static s, which
 * the methods here and the screens use to reach it. Screen changes go through setScreen, which
 * stops the old screen before starting the new one. OnGUI, paint and processKeyEvent then forward
 * to whichever screen is current. In endless mode the SaveData stage counter runs from
 * ENDLESS_START_STAGE up to 34 and then wraps back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager
{
	public static GameManager s;


	public static int ENDLESS_START_STAGE = 8; //무한스테이지 시 시작 클리어존

	public static float gameRectRatio = 1.0f;
			/// <summary>
			/// With gameRectRatio at 1.0 this is 400 by 500; the ratio is read only once, when the
			/// static fields are initialised.
			/// </summary>
			public static Dimension gameRect = new Dimension (400, (int)(500.0f*gameRectRatio));


	
	public static bool bGamePlaying = false;

	public static bool bPreLoading;
	
	public static float screenHeightMultiplyFactor;

	public string title;
	public string theme_name;
	public string root;
	public string theme_root;
	public int delay = 31;
	public int count ;
	public int countMax;

	private string msg = string.Empty;
	
	public IScreen nowScreen;

	public int normal_time = 50;
	public int long_time = 10000;
	
	//---------------------------------------
	//초기 데이터
	//---------------------------------------
	
	
	public bool 		isComplete;	// 스테이지 완료
	public bool 		isFailed;	// 두 유닛중 하나라도 사망하면
  	public UnitStriker striker;	// No.1 Unit ( or Striker )
   	public Unit 		enemy;	// No.2 Unit
   	public Unit 		boss; // No3. Unit
   	

   	
	public Dictionary<string,string> allyTable = new Dictionary<string,string>();


	public Vector<Unit> d1Vector = new Vector<Unit>();		// 다운 캐스팅 방지를 위해, 
	public Vector<Unit> d2Vector = new Vector<Unit>();		// 캐스팅이 필요한 객체들을 
	public Vector<Unit> d3Vector = new Vector<Unit>();		// 따로 분리해 놓는다.
	public Vector<Unit> d6Vector = new Vector<Unit>();
	public Vector<Unit> d7Vector = new Vector<Unit>();
	public Vector<Unit> enemyVector = new Vector<Unit>();	
	public Vector<Unit> enemyxVector = new Vector<Unit>();  // enemy, enemyx, d4
	public Vector<Unit> d4Vector = new Vector<Unit>();
	public Vector<Unit> allyVector = new Vector<Unit>();  // a = ally
	public Vector<Unit> allyBulletVector = new Vector<Unit>(); // b = bullet
	public Vector<Unit> d5Vector = new Vector<Unit>();
	public Vector<Unit> enemyBulletVector = new Vector<Unit>();
	
	public Vector<Unit> strikers = new Vector<Unit>();


	//---------------------------------------
	//  생성자
	//---------------------------------------

	public GameManager(string title, string root, string theme_name)
	{
		this.title = title;
		this.theme_name = theme_name;
		
		this.root = root;
		this.theme_root = root + "stage/";

	   	// The most recently constructed GameManager becomes the one reached through s.
	   	s = this;
	}
	
	public void gotoGameModeMain() {
		if(MyGlobal.bRealEndlessMode) {
			SaveData.tmp_cur_stage_endless.Value = ENDLESS_START_STAGE; //리셋
			GameManager.s.setScreen(new ScreenRanking());
		}
		else {
			GameManager.s.setScreen(new ScreenStage());
		}
		// Saves in both branches, after any endless stage reset.
		SaveData.save();
	}
	
	public void restartGame() { //눌렀던 클리어, 실패상태는 그대로 다시하기 클릭시
		if(MyGlobal.bRealEndlessMode) {
			SaveData.tmp_cur_stage_endless.Value = ENDLESS_START_STAGE; //리셋
			GameManager.s.setScreen(new ScreenSelect());
		}
		else {
			GameManager.s.setScreen(new ScreenSelect());
		}
	}
	
	public void finishStage(float timeStart) {
		if(MyGlobal.bRealEndlessMode) {
			// Stage 34 wraps back to ENDLESS_START_STAGE (8) and any other stage advances by one,
			// so 20 becomes 21; the next game then starts at once, with no briefing.
			if((int)SaveData.tmp_cur_stage_endless == 34) {
				SaveData.tmp_cur_stage_endless.Value = ENDLESS_START_STAGE;
			}
			else {
				SaveData.tmp_cur_stage_endless.Value++;
			}
			GameManager.s.setScreen(new ScreenGame(false,false));
		}
		else {
			GameManager.s.setScreen(new ScreenBriefing(timeStart)); //이건 이전 break 스테이지에서 다시 클리어 했을 때 한번 실행
		}
	}
	
	public void setScreen(IScreen screen) {
		// The menu sound and OnStop run only when a screen was already set, so the first call from
		// start() plays no sound.
		if(nowScreen != null) {
			Sounds.s.playEffect(Sounds.s.MENU, 1);
			nowScreen.OnStop();
		}
		
		UIMsgBox.closeWindow();
		
		nowScreen = screen;
		
		if(nowScreen != null) {
			nowScreen.OnStart();
		}
	}
	
	/// <summary>
	/// Empties every list except strikers, marking the units destroyed without running their
	/// destroy scripts.
	/// </summary>
	public static void removeAllUnitsWithoutStrikers() {
		
		destroyAllUnits(s.enemyVector, false);
		destroyAllUnits(s.enemyxVector, false);
		
		destroyAllUnits(s.d1Vector, false);
		destroyAllUnits(s.d3Vector, false);
		destroyAllUnits(s.d4Vector, false);
		destroyAllUnits(s.d5Vector, false);
		destroyAllUnits(s.d6Vector, false);
		destroyAllUnits(s.d7Vector, false);
		
		destroyAllUnits(s.d2Vector, false);
		
		destroyAllUnits(s.allyVector, false);
		destroyAllUnits(s.allyBulletVector, false);
		destroyAllUnits(s.enemyBulletVector, false);

	}
	
	
	
	public static void destroyAllUnits(Vector<Unit> vec, bool bRunDestroy)
	{
		foreach(Unit v in vec) {
			v.destroyed = true;
			if(bRunDestroy) {
      		
				v.runDestroyScript();
			}
		}
		// The list is emptied only after the loop, so every unit is marked destroyed first.
		vec.Clear();
	}
	

   	/// <summary>
   	/// Assumes start() has already set a screen; nowScreen is not checked for null here.
   	/// </summary>
   	public void OnGUI() {
   		
   		nowScreen.OnGUI();
   	}
   	
	public void start() {
		 setScreen(new ScreenMainMenu());
	}
	
	public void stop()
	{
		
	}
	
	public void destroy()
	{
		
	}
	
	
	public Dimension getPreferredSize() 
	{
		return gameRect;
	}

	public void paint(Graphics g)
	{
		// Divides the screen's height-to-width ratio by the game rect's and scales by 0.85; a
		// 1080x1920 screen gives 1920*400*0.85/(1080*500), about 1.21.
		screenHeightMultiplyFactor = (float)Screen.height * (float)gameRect.width * 0.85f  / ((float)Screen.width * (float)gameRect.height);

		if(s.nowScreen == null) {
			g.setColor(MyColor.white);
			g.fillRect(0, 0, gameRect.width, gameRect.height);
			return;
		}
		
				bGamePlaying = false;

		s.nowScreen.paint(g);
		
		g.setColor(MyColor.black);
		g.drawRect(0, 0, gameRect.width-1, gameRect.height-1);
		
	}

	public void msgSetting(string msg, int countMax)
	{
		this.msg = msg;
		count = 0;
		this.countMax = countMax;
		Debug.Log("msgSetting:"+msg);
	}
	
	
	public void processKeyEvent(KeyEvent e)
	{
		s.nowScreen.processKeyEvent(e);
	}

	/// <summary>
	/// Collects trimmed tokens one per line until the braces balance. The loop stops whenever depth
	/// is 0, so a first token other than "{" is returned alone: the tokens name { a } yield only
	/// "name\n".
	/// </summary>
	public string makePattern(StringTokenizer st)
	{
		string output = string.Empty;
		int depth = 0;
		
		while (st.hasMoreTokens())
		{
			string token = st.nextToken();
			
			if(token.Length <= 0)
				continue;

			if(token.Equals("{"))
				depth++;
			else if(token.Equals("}"))
				depth--;

			output += token.Trim() + "\n";
			
			if(depth == 0)
				break;
		}
		return output;
	}
	
	float timeDPS;
	public int DPS;
	float totalDamage;
	/// <summary>
	/// Damage accumulates here until initDPS publishes it.
	/// </summary>
	public void addDPS(float damage) {
		totalDamage += damage;
	}
	public void initDPS() {
		// Publishes and resets at most once per second; if called less often, DPS covers the whole
		// time since the last reset.
		if(Time.time - timeDPS > 1.0f) {
			DPS = (int)totalDamage;
			totalDamage = 0;
			timeDPS = Time.time;
		}
		
	}
	
	
	
	
	
}
