/*
 * Ship button on the selection screen. UpdateInfo refreshes the label, coin icon and charge slider
 * from SaveData.strikerInfos[index]. In real endless mode Update counts the ship's charge timer
 * down each frame and restores the photo's full color when it ends. canGo is true only when the
 * ship is not charging and is purchased (coin hidden).
 */
using UnityEngine;

public class ShipSelectButton : MonoBehaviour 
{
	public UILabel _labelName;
	public UITexture _texurePhoto;
	public UISprite _spriteCoin;
	public GameObject _background;
	
	public UILabel _labelTime;
	public UISlider _slideTime;
	
	public int index;
	
	private Color ColorDark = new Color(0.35f, 0.35f, 0.35f, 1.0f);
	
	internal bool bShowCharge;
	internal int _remainTimeSec;
	
	public Fx_Particle fx_event;
	
	void Start()
	{
	}

	void OnEnable() 
	{
		// Charging display is re-armed each time the button is enabled in real endless mode;
		// UpdateInfo clears it for unpurchased ships.
		bShowCharge = MyGlobal.bRealEndlessMode;
	}
	
	public bool canGo()
	{
		return !bShowCharge && !_spriteCoin.enabled;
	}
	
	void updateTime()
	{
		if( bShowCharge )
		{
			long current = MyGlobal.getCurrentTimeSec();
			StrikerInfo info = SaveData.strikerInfos[index];
			if( info.chargeEndTimeSec <= 0 )
			{
				_remainTimeSec = 0;
			}
			else
			{
				_remainTimeSec = (int)(info.chargeEndTimeSec - current);
				// If the remaining time exceeds a full charge, the saved end time is rewritten to
				// now + CHARGE_TIME_SEC, capping the wait.
				if( _remainTimeSec > StrikerInfo.CHARGE_TIME_SEC )
				{
					info.chargeEndTimeSec = current + StrikerInfo.CHARGE_TIME_SEC;
					_remainTimeSec = StrikerInfo.CHARGE_TIME_SEC;
				}				
				
				// Shown as minutes:seconds; for example, 125 seconds remaining gives "02:05".
				_labelTime.text = string.Format("{0:00}:{1:00}", _remainTimeSec/60, _remainTimeSec%60);
			}
			
			// An end time of zero or less, or an expired one, ends charging: the slider is hidden
			// and the photo returns to full color.
			if( _remainTimeSec <= 0 )
			{
				bShowCharge = false;
				_slideTime.gameObject.SetActive(false);
				
				showTexture(true);
			}		
		}
	}
	
	void Update()
	{
		updateTime();

	}
	
	public void UpdateInfo()
	{
		StrikerInfo info = SaveData.strikerInfos[index];
		if (info.isPurchased())
		{
			_spriteCoin.enabled = false;
			if (info.isMaxLevel())
			{
				// Levels are stored zero-based and shown one-based. The bracketed hex codes set
				// the label's text colors.
				_labelName.text = "[ff0000]MAX [33aaff] / " + (info.levelMAX+1);
			}
			else
			{
				_labelName.text = "[ffffff]LV " + (info.level+1) + "[33aaff] / " + (info.levelMAX+1);
			}
		}
		else
		{
			bShowCharge = false;
			_spriteCoin.enabled = true;
			_labelName.text = "[ffff00]" + Strings.s.for_sale;
		}
		
		if( bShowCharge )
		{
			if( _slideTime.gameObject.active == false )
			{
				_slideTime.gameObject.SetActive(true);
			}
			
		}else{
			if( _slideTime.gameObject.active == true )
			{
				_slideTime.gameObject.SetActive(false);
			}
		}
		
		showTexture(canGo());
	}
	
	void showTexture(bool bShow)
	{
		if( bShow )
		{
			_texurePhoto.color = Color.white;
		
		}
		else
		{
			_texurePhoto.color = ColorDark;
		}
	}
}
