/*
 * Ranking row for a friend or a global player. updateInfoWeekly or updateInfoGlobal fills the
 * rank, name, score, colours and ship icon, and marks the row as sorted so Update may start
 * loading the photo. The photo loads after the row has stayed visible for over a second, through
 * WWWCache, and updatePhoto shows it only when open_privacy is set. Rows with a negative score
 * show an invite button that posts a Facebook feed; successful invites are counted, and at 15 they
 * unlock a ship.
 */
using UnityEngine;
using System.Collections;

public class UIFriendListItem : UI {

    public UISlicedSprite _bg;
	public UILabel			_labelName;	
	public UILabel			_labelScore;	
	public UILabel			_labelRank;
	
	 /// <summary>
	 /// Captured once in Awake, so each rescale is relative to the original size and never
	 /// compounds.
	 /// </summary>
	 Vector3	_originalRankScale;
	
	public UITexture		_texturePhoto;
	public UITexture		_textureShip;
	public UILabel			_labelHScore;
	
	public UIButton			_btnInvite;

	public UserInfo			_info;
	bool			bRequestPhoto = false;
	
	public Color			_BGColorEnable;
	public Color			_BGColorDisable;
	private bool bNeedPhoto = true;
	public MeshRenderer _renderer;
	
	private bool bSorted = false;
	/// <summary>
	/// Starting at 0.9 means a row's first visible stretch needs only about 0.1 s; after the row
	/// leaves the screen the full second applies.
	/// </summary>
	private float visibleTime = 0.9f;

	void Awake()
	{
		_originalRankScale = _labelRank.transform.localScale;
	}
	
	void Start()
	{
	}
	
	void OnEnable()
	{
		// Re-enabling clears the request flag, but a row whose photo is already applied stays
		// blocked by bNeedPhoto.
		bRequestPhoto = false;
	}

	void Update()
	{
		// No photo work happens until one of the updateInfo methods has set bSorted.
		if( bSorted == true && bNeedPhoto && !bRequestPhoto && _info != null )
		{
			if( _info.photo == null)
			{
                if (_renderer.isVisible)
                {
					visibleTime += Time.deltaTime;
					if(visibleTime > 1f)
					{
                    	bRequestPhoto	= true;					
                    	StartCoroutine(OnGetPhotoRoutine());
                    }
                }
				else
				{
					visibleTime = 0.0f;
				}
			}
			else if( _renderer.isVisible)
			{
				bRequestPhoto	= true;
				updatePhoto();
			}
				
		}
	}
	
	IEnumerator OnGetPhotoRoutine()
	{
        WWW www = WWWCache.getWWW(_info.link_photo);
        bool bHttp = www.url.StartsWith("http");

		// Wait for download to complete
		yield return www;
		
		// assign texture
		if (www.error != null)
        {
			UIMsgBox.show( "Error: " + www.url , UIMsgBox.TYPE.OK );
		}
		else
		{
			_info.photo = www.texture;
			if( bHttp )
				WWWCache.save(www.bytes, _info.link_photo);
		}
		
        updatePhoto();
	}

	public void init( UserInfo info )
	{
		this._info	= info;
	}
	
	public void updatePhoto()
	{
		// For a player without open_privacy the photo is never applied, and bNeedPhoto stays true.
		if( _info != null && _info.open_privacy == true && bNeedPhoto == true && _info.photo != null )
		{
            bNeedPhoto = false;
            _texturePhoto.material				= null;
			_texturePhoto.mainTexture = _info.photo;
			_texturePhoto.Update();
			
			_labelName.gameObject.active = true;
		}
	}
	
	void OnBtnInvite()
	{
		// The button stays disabled after a successful post and is enabled again on an error or a
		// result whose text contains "cancel".
		_btnInvite.isEnabled = false;
		
		Facebook.FacebookDelegate callback = delegate( FBResult result ) 
		{
			if( result.Error == null && !result.Text.Contains("cancel") )
			{
				MyFlurryManager.s.logEvent("invite FB friend");

				// The count is capped at 15; the invite that reaches 15 raises a negative level on
				// strikerInfos[3] to 0 and shows the reward message, and later invites are not
				// counted.
				if( SaveData.inviteCnt < 15 )
				{
					SaveData.inviteCnt.Value++;
					UISocial.s.updateEventInfo();
					
					if( SaveData.inviteCnt >= 15 )
					{
						if( SaveData.strikerInfos[3].level < 0 )
							SaveData.strikerInfos[3].level = 0;
							
					    UIMsgBox.show( string.Format(Strings.s.invitation_reward_success , Strings.s.ship3), UIMsgBox.TYPE.OK_CANCEL, null, 4);
					}

					SaveData.save();
				}
			}
			else
			{
				_btnInvite.isEnabled = true;
			}
		};
		
		MyFBManager.request_Feed( _info.social_id , "http://www.studio.example/games/galaxy/galaxym.php" , Strings.s.invitation_caption , string.Format(Strings.s.invitation_detail) , "http://studio.example/games/galaxy/icon_128x128.png" , string.Empty , callback );
	}

	public void updateInfoWeekly()
	{
		updateInfoWeekly( false );
	}
	
	public void updateInfoWeekly( bool isMe )
	{
		if( _info == null )
			return;
		bSorted = true;		

		// A negative score marks a player with no entry: rank n/a, empty score, and the invite
		// button shown.
		_labelRank.text			= ( _info.score >= 0 ) ? _info.rankTxt.ToString()		: Strings.s.n_a;
		_labelName.text			= _info.name;
		
		if( _labelHScore != null )
		{	
			// The player's own higher score from the server replaces the local endless best.
			if( isMe && (int)SaveData.endlessHighScore < _info.score )
				SaveData.endlessHighScore.Value = _info.score;
		
			// The high-score label is visible only on the player's own row.
			_labelHScore.gameObject.SetActive( isMe );
			_labelHScore.text = "H:" + ((int)SaveData.endlessHighScore).ToString("n0");	
		}

		_labelScore.text		= ( _info.score >= 0 ) ? _info.score.ToString("n0")		: string.Empty;
		
		if( _info.score >= 0 )
		{
			if( _btnInvite != null )
			{
				_btnInvite.gameObject.SetActive(false);
				_bg.color				= _BGColorEnable;
			}
			
			// Ranks 1 to 3 get a larger label, the rest the base one; unranked rows get a smaller one.
			if( _info.rank < 4 )
				_labelRank.transform.localScale = _originalRankScale * 1.5f;
			else
				_labelRank.transform.localScale = _originalRankScale;
		}
		else
		{
			if( _btnInvite != null )
			{
				_btnInvite.gameObject.SetActive(true);
				_bg.color				= _BGColorDisable;
			}
			
			_labelRank.transform.localScale = _originalRankScale * 0.7f;
		}
		
		// The object name is the rank padded to 11 digits, for example 7 becomes "00000000007", so
		// ordering by name matches ordering by rank.
		gameObject.name						= _info.rank.ToString("00000000000");

		// The ship icon is set only while the ranking screen is active: ships 0 to 5 index
		// _matShip, and any other value clears the material.
		if( UIManager.s.uiRanking.gameObject.active == true )
		{
			switch( _info.ship )
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
					_textureShip.material		= UIManager.s.uiRanking._matShip[_info.ship];
					break;
				default:
					_textureShip.material		= null;
					break;
			}
		}
	}
	
	public void updateInfoGlobal()
	{
		if( _info == null )
			return;
		
		bSorted = true;
		string name	= _info.name;
		
		// Hidden names keep the first character and add " ." for each remaining one: "Abcde"
		// becomes "A . . . .", a one-character name becomes " .", and an empty name stays empty.
		if( _info.open_privacy == false )
		{
			int len		= name.Length;
			
			if( name.Length > 1 )
			{	
				name		= name.Substring(0, 1);
				len --;
			}
			else
				name = string.Empty;
			
			for(int i=0;i<len;++i)
				name	+= " .";
		}
		
		_labelRank.text			= ( _info.score >= 0 ) ? _info.rankTxt.ToString()		: Strings.s.n_a;
		_labelName.text			= name;
		_labelScore.text		= ( _info.score >= 0 ) ? _info.score.ToString("n0")		: string.Empty;
		
		if( _info.score >= 0 )
		{
			_bg.color				= _BGColorEnable;
			
			if( _info.rank < 4 )
				_labelRank.transform.localScale = _originalRankScale * 1.5f;
			else
				_labelRank.transform.localScale = _originalRankScale;
		}
		else
		{
			_bg.color				= _BGColorDisable;
			
			_labelRank.transform.localScale = _originalRankScale * 0.7f;
		}
		
		gameObject.name						= _info.rank.ToString("00000000000");
		
		if( UIManager.s.uiRanking.gameObject.active == true )
		{
			switch( _info.ship )
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
					_textureShip.material		= UIManager.s.uiRanking._matShip[_info.ship];
					break;
				default:
					_textureShip.material		= null;
					break;
			}
		}
	}
}
