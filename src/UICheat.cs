/*
 * Debug panel. The two popups write image-set and background paths straight into MyGlobal.s, and
 * an image-set change also loads a preview texture from Resources. The buttons unlock stages, wipe
 * save data, and toggle the invincible and cheat flags, each confirmed with a message box.
 */
using UnityEngine;

public class UICheat : UI 
{
	public UIPopupList	_popupSelectImgset;
	public UIPopupList	_popupSelectBG;
	public UITexture	_texture;
	
	void Start()
	{
		// Start makes the popups show the paths that are already set.
		_popupSelectImgset.selection = MyGlobal.s.themeImgPath;
		_popupSelectBG.selection = MyGlobal.s.bgImgPath;
	}
	
	public void OnSelectionChangeBG( string selection )
	{
		MyGlobal.s.bgImgPath = selection;
	}

	public void OnSelectionChangeImgset( string selection )
	{
		MyGlobal.s.themeImgPath = selection;
		// The path joins GameManager's root, the chosen set and a fixed texture name;
		// Resources.Load returns null when nothing matches.
		Texture texture = (Texture)Resources.Load( GameManager.s.root + MyGlobal.s.themeImgPath + "nih_1_boss_bodyd_ffffffff_ff7a8454" , typeof(Texture) );
		_texture.material.SetTexture("_MainTex" , texture );
	}

	public void OnBtnUnlock()
	{
		// Sets stageUnlocks to 7; no save call follows here.
		SaveData.stageUnlocks	= 7;

        UIMsgBox.show("도전 모드 잠금 해제됨", UIMsgBox.TYPE.OK);
	}
	
	public void OnBtnGameInit()
	{
		// Save data is deleted and the app quits only if OK is pressed.
		UIMsgBox.show("delete all data and exit?" , UIMsgBox.TYPE.OK_CANCEL , (UIMsgBox.BTN btn) =>
		{
			if( btn == UIMsgBox.BTN.OK )
			{
				SaveData.delete();
				Application.Quit();
			}
		});
	}

	public void OnBtnInvincible()
	{
		// The flag is read through its bool conversion and its inverse is written back through
		// Value.
		MyGlobal.isInvincible.Value = !MyGlobal.isInvincible;
	
		if( MyGlobal.isInvincible )
            UIMsgBox.show( "무적모드 활성화" , UIMsgBox.TYPE.OK );
		else
            UIMsgBox.show("무적모드 종료", UIMsgBox.TYPE.OK);
	}

	public void OnBtnCheat()
	{
		MyGlobal.isCheatMode.Value = !MyGlobal.isCheatMode;

		if( MyGlobal.isCheatMode )
            UIMsgBox.show("무한으로 이어하기 활성화\n 공짜 구매 활성화", UIMsgBox.TYPE.OK);
		else
            UIMsgBox.show("치트 종료", UIMsgBox.TYPE.OK);
	}
	
	public void	OnBtnBack()
	{
		close();
	}
}
