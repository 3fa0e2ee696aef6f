/*
 * On enable, titles the panel with the difficulty name and sets up each child stage button. From
 * saved data it shows either the clear marker or the rewards marker, shows the lock sprite, picks
 * the handler name the button sends and highlights the saved current stage. Buttons are taken in
 * GetComponentsInChildren order, which gives each its stage index.
 */
using UnityEngine;

public class UIStageItems : MonoBehaviour
{
    public UILabel title;

    public MyGlobal.DIFFICULTY _difficulty = MyGlobal.DIFFICULTY.EASY;
    void OnEnable()
    {
        string name_level_difficulty = "";
        switch (_difficulty)
        {
            case MyGlobal.DIFFICULTY.EASY: name_level_difficulty += Strings.s.easy; break;
            case MyGlobal.DIFFICULTY.NORMAL: name_level_difficulty += Strings.s.normal; break;
            case MyGlobal.DIFFICULTY.HARD: name_level_difficulty += Strings.s.hard; break;
            case MyGlobal.DIFFICULTY.CRAZY: name_level_difficulty += Strings.s.crazy; break;
            case MyGlobal.DIFFICULTY.HELL: name_level_difficulty += Strings.s.hell; break;
        }
        title.text = name_level_difficulty;
        name = name_level_difficulty;


		//레벨 스테이지 아이콘 초기화
		UIButtonMessage[] buttons = GetComponentsInChildren<UIButtonMessage>();
		
		int btnIndex = 0;
		bool isCurrLevelDifficulty = (SaveData.getDifficulty() == _difficulty);
		bool isCurrLevelLimited = (_difficulty == MyGlobal.DIFFICULTY.HELL);
		foreach(UIButtonMessage btn in buttons)
		{
			GameObject clear = btn.transform.Find("clear").gameObject;
			GameObject rewards = btn.transform.Find("Child/Rewards").gameObject;
			
			// High scores hold seven stages per difficulty; a difficulty with enum value 2 and
			// button 3 reads index 17.
			int highScoreClearIndex = (int)_difficulty * 7  + btnIndex;
			if(SaveData.stageHighScores[highScoreClearIndex] > 0)
			{
				clear.SetActive(true);
				rewards.SetActive(false);
				UILabel gold = clear.GetComponent<UILabel>();	
					
				// A score of 1 shows the gold reward for the difficulty; any other positive value
				// shows the clear text in red using the label color markup.
				switch(SaveData.stageHighScores[highScoreClearIndex])
				{
				case 1:	
					gold.text = Strings.s.icon_gold + MyGlobal.getChallengeGoldReward(_difficulty).ToString("n0");
					break;
				default:	
					gold.text = "[ff0000]" + Strings.s.clear + "[-]";
					break;
				}
			}
			else
			{
				clear.SetActive(false);		
				rewards.SetActive(true);
			}
			
			
			UISprite sprite = btn.transform.Find("Child/Sprite (lock)").GetComponent<UISprite>();
			
			// For HELL, all buttons stay locked together until stageUnlocks reaches 7. Other
			// difficulties lock each button at or beyond stageUnlocks, so stageUnlocks 3 leaves
			// buttons 0 to 2 open.
			if(isCurrLevelLimited)
			{
				sprite.enabled 	= (7 > SaveData.stageUnlocks)	? true : false;	
			}
			else
			{
				sprite.enabled 	= (btnIndex >= SaveData.stageUnlocks)	? true : false;	
			}
			
			
			
			if(sprite.enabled)
			{
				if(isCurrLevelLimited)
				{
					btn.functionName = "OnBtnLockedHell";
				}
				else 
				{
	
					btn.functionName = "OnBtnLocked";	
				}
			}
			else
			{
				// For example, difficulty value 1 and button 4 send "OnBtnStage_1_4".
				btn.functionName = "OnBtnStage_" + (int)_difficulty + "_" +  btnIndex;	
			}

			UILabel btnLabel = btn.transform.Find("Label Title").GetComponent<UILabel>();
			btnLabel.text = Strings.getByName("stage" + btnIndex);
			if(isCurrLevelDifficulty && SaveData.getStage() == btnIndex)
			{
				btnLabel.color = Color.yellow;
			}
			else
			{
				btnLabel.color = Color.white;
			}

			btnIndex++;
		}
    }
    
    void Update()
    {

    }
}
