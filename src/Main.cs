/*
 * Drives the game from Unity: it fixes the timestep and portrait orientation, then in Start loads
 * save data, sets up the service managers and starts a GameManager on "title". Each Update turns
 * touch, axis and button input into press and release KeyEvents for GameManager.s, and a touch
 * drag moves the striker directly. Each FixedUpdate refreshes the screen-to-world ratio, paints
 * through one shared Graphics and updates the background speed. The static flags and ratios are
 * shared by all instances.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
	/// <summary>
	/// Set by the constructor, so getInstance returns the most recently constructed instance, or
	/// null before one exists.
	/// </summary>
	static Main s;

	/// <summary>
	/// Each flag records that a PRESSED event was already sent, so a held input yields one PRESSED
	/// and later one RELEASED rather than one per frame.
	/// </summary>
	public static bool bLeft;
	public static bool bRight;
	public static bool bUp;
	public static bool bDown;
	public static bool bFire1;
	public static bool bFire2;
	public static bool bTouchBegan;
	public static bool bFire1Touch;
	public static bool bFire2Touch;

	/// <summary>
	/// Screen pixels of the first touch; reset to 0 each frame while a game is running.
	/// </summary>
	public static float mouseX;
	public static float mouseY;
	/// <summary>
	/// World units per screen pixel, written in FixedUpdate; until the first FixedUpdate they are
	/// 0, so conversions return 0.
	/// </summary>
	public static float fScreenRatioX;
	public static float fScreenRatioY;

	/// <summary>
	/// Offset from striker to finger at touch start, so dragging keeps that offset instead of
	/// snapping the striker under the finger.
	/// </summary>
	private float addX, addY;

	/// <summary>
	/// One Graphics object reused for every paint call.
	/// </summary>
	Graphics g = new Graphics();

	public Main()
	{
		s = this;
	}

	public static Main getInstance()
	{
		return s;
	}

	public void postScore()
	{
	}

	void Awake()
	{
		Time.timeScale = 1f;
		// Caps both frame delta and fixed step at 0.042 s, about 24 fixed steps per second;
		// painting runs in FixedUpdate, so this also sets the drawing rate.
		Time.maximumDeltaTime = 0.042f;
		Time.fixedDeltaTime = 0.042f;

		Screen.orientation = ScreenOrientation.Portrait;

	}

	// Use this for initialization
	void Start()
	{

		ScreenGame.bPause = false;
		
		// 들어오자마자 세이브 데이터를 불러놓는다
		SaveData.load();

		// 문구 로드
		Strings.Init();

		// 페이스북 로그인
		MyFBManager.Init();

		// 인앱 결제 초기화와 로드
		MyBillingManager.s.init(UIShop.CBPurchased);

		// Runs after init has registered the purchase callback.
		MyBillingManager.s.loadStore(UIShop.CBLoadStore, MyBillingManager.s.billing_ids);

		// 구글 플레이 로그인
		MySocialLeaderboardManager.s.init();
		
		// 광고 매니져
		MyAdManager.s.init();

		// 구글 플레이 로그인
		if (SaveData.autoGPGLogin && !MySocialLeaderboardManager.s.isLoggedIn)
		{
			SaveData.save();
			
			MySocialLeaderboardManager.s.login(null, true);
		}
		
		// 타이틀 부터 시작
		// start a new game
		GameManager gameManager = new GameManager("title", MyGlobal.s.themeRootPath, "theme_name");
		gameManager.start();

	}


	void Update()
	{
		ProcessKey();
	}

	void FixedUpdate()
	{
		// Width ratio is used for both axes to keep proportions, e.g. gameRect width 480 on a
		// 1080-pixel screen gives 0.444.
		fScreenRatioY = fScreenRatioX = GameManager.gameRect.width / (float)Screen.width;

		GameManager.s.paint(g);

		Background.UpdateSpeed();

	}

	public static int ScreenToWorldX(float mx)
	{
		// With ratio 0.444, a touch at x 540 maps to world x 239 after truncation.
		return (int)(mx * fScreenRatioX);
	}

	public static int ScreenToWorldY(float my)
	{
		// Unity screen y starts at the bottom, so it is flipped first; e.g. on a 1920-high screen
		// a touch at the top (1920) maps to 0.
		return (int)((Screen.height - my) * fScreenRatioY / GameManager.screenHeightMultiplyFactor);
	}


	void ProcessKey()
	{

		// While the tutorial is open, input is not blocked by pause; when it is closed, a paused
		// game ignores all input.
		if (UITutorial.s.isOpen)
		{
			// A Fire1 release closes the tutorial when it has no excepted object or at tutorial
			// step 6; step 7 closes only on a Fire2 press.
			if ((UITutorial.s.isOpen && UITutorial.s._exceptObj == null) || SaveData.tutorial == 6)
			{
				if (Input.GetButtonUp("Fire1"))
					UITutorial.s.close();
			}
			if (SaveData.tutorial == 7)
			{
				if (Input.GetButtonDown("Fire2"))
					UITutorial.s.close();
			}
		}
		else
		{
			// 튜토리얼 중일땐 이것이 먹지 않는다
			if (ScreenGame.bPause) return;

		}

		// 게임중이 아닐 땐 여기서 리턴 (큐가 없다는 말)
		if (!GameManager.bGamePlaying || GameManager.s.striker == null || GameManager.s.striker.destroyed) return;
		
		// Without an active game and a live striker, the method has already returned, so the
		// striker is never null below.
		mouseX = mouseY = 0;
		// Horizontal axis input is read only when no touch is present; vertical axis and buttons
		// are read every frame regardless.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			mouseX = touch.position.x;
			mouseY = touch.position.y;
			
			if (touch.phase == TouchPhase.Began)
			{
				// Offset example: striker X 100, touch world X 120 gives addX 20.
				addX = ScreenToWorldX(mouseX) - GameManager.s.striker.X;
                addY = ScreenToWorldY(mouseY) - GameManager.s.striker.Y;
                bTouchBegan = true;
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				bTouchBegan = false;
			}
			else if (touch.phase == TouchPhase.Moved)
            {
				// Moves only after a Began was seen, so a drag already in progress when play
				// started is ignored.
				if (bTouchBegan)
				{
					 // Continuing the example, a finger at world X 150 puts the striker at 130,
					 // keeping the 20-unit offset.
					 GameManager.s.striker.X = -addX + ScreenToWorldX(mouseX);
					 GameManager.s.striker.Y = -addY + ScreenToWorldY(mouseY);
					GameManager.s.striker.validatePosition();
				}
            }

		}
		else
		{
			// Left and right releases are both sent only when the axis returns to exactly 0.
			float xAxis = Input.GetAxis("Horizontal");
			
			if (xAxis < 0)
			{
				if (bLeft == false)
				{
					bLeft = true;
					GameManager.s.processKeyEvent(new KeyEvent(Key.PRESSED, Key.KEY_LEFT));
				}
			}
            else if (xAxis > 0)
			{
				if (bRight == false)
				{
					bRight = true;
					GameManager.s.processKeyEvent(new KeyEvent(Key.PRESSED, Key.KEY_RIGHT));
				}
			}
			else
			{
				if (bLeft == true)
				{
					bLeft = false;
					GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, Key.KEY_LEFT));
				}
				if (bRight == true)
				{
					bRight = false;
					GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, Key.KEY_RIGHT));
				}
			}
			
		}
		
		// Same edge detection as horizontal: positive sends UP, negative DOWN, and zero releases
		// whichever was held.
		float yAxis = Input.GetAxis("Vertical");
		if (yAxis > 0)
		{
			if (bUp == false)
			{
				bUp = true;
				GameManager.s.processKeyEvent(new KeyEvent(Key.PRESSED, Key.KEY_UP));
			}
		}
		else if (yAxis < 0)
		{
			if (bDown == false)
			{
				bDown = true;
				GameManager.s.processKeyEvent(new KeyEvent(Key.PRESSED, Key.KEY_DOWN));
			}
		}
		else
		{
			if (bUp == true)
			{
				bUp = false;
				GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, Key.KEY_UP));
			}
			if (bDown == true)
			{
				bDown = false;
				GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, Key.KEY_DOWN));
			}
		}
		
		// Fire1 maps to GAME_A and Fire2 to GAME_B, each with press and release events.
		if (Input.GetButton("Fire1") == true)
		{
			if (bFire1 == false)
			{
				bFire1 = true;
				GameManager.s.processKeyEvent(new KeyEvent(Key.PRESSED, (int)Key.KeyCode.GAME_A));
			}
		}
		else
		{
			if (bFire1 == true)
			{
				bFire1 = false;
				GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, (int)Key.KeyCode.GAME_A));
			}
		}
		
		if (Input.GetButton("Fire2") == true)
		{
			if (bFire2 == false)
			{
				bFire2 = true;
				GameManager.s.processKeyEvent(new KeyEvent(Key.PRESSED, (int)Key.KeyCode.GAME_B));
			}
		}
		else
		{
			if (bFire2 == true)
			{
				bFire2 = false;
				GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, (int)Key.KeyCode.GAME_B));
			}
		}
		
		// These keys send only RELEASED events, and the else-if chain sends at most one per frame,
		// checked in order C, N, L, S.
		if (Input.GetKeyUp(KeyCode.C))
		{
			GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, (int)Key.KeyCode.GAME_C));
		}
		else if (Input.GetKeyUp(KeyCode.N))
		{
			GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, (int)Key.KeyCode.GAME_D));
		}
		else if (Input.GetKeyUp(KeyCode.L))
		{
			GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, (int)Key.KeyCode.GAME_E));
		}
		else if (Input.GetKeyUp(KeyCode.S))
		{
			GameManager.s.processKeyEvent(new KeyEvent(Key.RELEASED, (int)Key.KeyCode.GAME_G));
		}
		
		
		
	}

}
