/*
 * Holds references to the game's UI panels, reached through the static s set in Awake, and handles
 * the back key. Each frame, Update checks for Escape. It either clicks the close button picked
 * from the objects tagged "Button close", or, when none is found, asks whether to quit.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public UIBriefing uiEndless;
	public UIBriefing uiFail;
	public UIBriefing uiWin;
	public UIFPS uiFPS;
	public UIGame uiGame;
	public UIGameMenu uiGameMenu;
	public UIInfo uiInfo;
	public UIMainMenu uiMainMenu;
	public UIMsgBox uiMsgBox;
	public UICheat uiOption;
	public UIRanking uiRanking;
	public UISelect uiSelect;
	public UISetting uiSetting;
	public UIStage uiStage;
	public UIGPG uiGPG;
	public UICredit uiCredit;
	public UIGameInfoRoot uiGameInfoRoot;
	public UIRestore uiRestore;
	public GameObject uiGuide;
	public UIShop uiShop;
	public GameObject uiBackground;

	public UIDailyBonus uiDailyBonus;
	public UIInvitationEvent uiInvitationEvent;

	public UICustomAD uiCustomAD;

	public static UIManager s;

	void Awake()
	{
		s = this;
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)) {
			GameObject[] btnCloses = GameObject.FindGameObjectsWithTag("Button close");
			UIButtonMessage btnClose = null;
			// The tagged button with the smallest world z wins; on a tie the first one found is
			// kept.
			foreach(GameObject go in btnCloses) {
				UIButtonMessage button = go.GetComponent<UIButtonMessage>();
				if(button != null) {
					if(btnClose == null) {
						btnClose = button;
					} else {
						if(button.transform.position.z < btnClose.transform.position.z) {
							btnClose = button;
						}
					}
				}
			}
			// With no close button on screen, the back key asks to quit, and only OK quits the
			// application.
			if(btnClose == null) {
				UIMsgBox.show(Strings.s.will_you_exit_game, (int)(UIMsgBox.BTN.OK | UIMsgBox.BTN.CANCEL), (btn) => {
					if(btn == UIMsgBox.BTN.OK) {
						Application.Quit();
					}
				}, 1, 0f, true);
			} else {
				btnClose.OnClick();
			}
		}
	}

	void OnBtnGameCenter(){
		s.uiGPG.open ();
	}
}
