/*
 * A single shared message box reached through the static s. show stores the message, callback,
 * button bits, face and touch-block setting, then opens the box at once or after a delay through
 * delayOpen. delayOpen picks one of three layouts from the button bits. A FixedUpdate countdown in
 * _cntCloseWindow closes the box when it reaches zero. Once isExpired is true, every message is
 * replaced by an expiry notice whose callback quits the app.
 */
using UnityEngine;
using System;

public class UIMsgBox : UI
{
	/// <summary>
	/// Ticks in one day: 24 × 3600 seconds × 10,000,000 ticks of 100 ns each.
	/// </summary>
	const long tickofday = 864000000000;

	public delegate void CB_Close(BTN btn);
	/// <summary>
	/// The values are bit flags, so OK and CANCEL can be combined; the layout and button code test
	/// them with &amp;.
	/// </summary>
	public enum BTN	: int
	{
		NONE		= 0x01,
		OK			= 0x02,
		CANCEL		= 0x04,
		WARNING		= 0x08,
	}
	// The button-type names the callers use, each mapped onto the BTN bits.
	public enum TYPE { OK = (int)BTN.OK, OK_CANCEL = (int)(BTN.OK | BTN.CANCEL), REWARD = (int)BTN.OK }
	public enum Type { ALERT = (int)BTN.NONE, OK_CANCEL = (int)(BTN.OK | BTN.CANCEL) }
	public enum BTNTYPE { NONE = (int)BTN.NONE, OK = (int)BTN.OK, CANCEL = (int)BTN.CANCEL }
	public enum BtnType { NONE = (int)BTN.NONE, OK_CANCEL = (int)(BTN.OK | BTN.CANCEL) }
	public enum BtnBlock { BLOCK_ALL }
	public enum Layer { _1 }

	public Texture operator_normal;
	public Texture operator_caution;
	public Texture operator_smile;

	public Texture invite_reward;

	public UITexture photo;
	public UITexture photoTmp;

	public UIButtonMessage _OK;
	public UIButtonMessage _OK1;
	public UIButtonMessage _CANCEL1;

	public UILabel _label;
	public UILabel _labelTmp;

	CB_Close _cb;
	internal int _btnType;

	public GameObject window;
	public GameObject windowTmp;


	public Fx_Template fx_transform_open;

	
	public static UIMsgBox s = null;
	public UIMsgBox() {
		s = this;
	}

	/// <summary>
	/// Counts FixedUpdate steps until the box closes; zero means no close is pending.
	/// </summary>
	int _cntCloseWindow = 0;

	public GameObject _background;
	public GameObject _background1;
	public GameObject _background2;

	Vector3 _oPos;
	Vector3 _oScale ;
	Quaternion _oRot;

	public string _msg;
	public int _face;
	public bool _isTouchBlock;

	public int expirePeriod;
	/// <summary>
	/// Both dates are whole days since DateTime(0), compared with today's day count in isExpired.
	/// </summary>
	public int expireTicksDate;
	public int modifiedTicksDate;

	bool isExpired() {
		if(MyGlobal.s.useExpire == false) {
			return false;
		}
		return DateTime.UtcNow.Ticks / tickofday >= expireTicksDate;
	}

	void Awake()
	{
		s = this;

		// Starting inactive means isOpen returns false until the first show.
		gameObject.SetActive(false);
	}

	bool bFirstTime = true;
	public override void open ()
	{
		base.open ();

		// The transform is captured only on the first open, so resetTransform always returns to
		// the pose the box had then.
		if(bFirstTime == true) {
			bFirstTime = false;
			_oPos = transform.localPosition;
			_oScale = transform.localScale;
			_oRot = transform.localRotation;
		}
	}

	public void resetTransform()
	{
		transform.localPosition = _oPos;
		transform.localScale = _oScale;
		transform.localRotation = _oRot;
	}

	void FixedUpdate()
	{
		if(_cntCloseWindow > 0) {
			_cntCloseWindow--;
			
			if(_cntCloseWindow == 0) {
				OnCloseWindow();
			}
		}
	}

	void OnCloseWindow()
	{
		// The box closes only while the label still holds the stored message, and never while
		// expired, so the expiry notice stays until its OK callback quits.
		if(!s.isExpired() && s._label.text == s._msg) {
		Debug.LogWarning("OnCloseWindow: "+s._label.text);
		close();
		}
	}

	
	public static bool isOpen()
	{
		return s.gameObject.activeSelf;
	}

	public static void show(string msg, int face = 1)
	{
		show(msg, (int)BTN.OK, null, face);
	}

	public static void show(string msg, Enum btnType, CB_Close cb = null, int face = 1, float delay=0, bool isTouchBlock = true)
	{
		// Enum button types are converted to their integer bits, which is why the alias enums
		// carry BTN values.
		show(msg, Convert.ToInt32(btnType), cb, face, delay, isTouchBlock);
	}

	// A layer, block or button type given where the face goes keeps the default face.
	public static void show(string msg, Enum btnType, CB_Close cb, Enum layer, float delay=0, bool isTouchBlock = true)
	{
		show(msg, btnType, cb, 1, delay, isTouchBlock);
	}

	public static void show(string msg, int btnType, CB_Close cb, int face = 1, float delay=0, bool isTouchBlock = true)
	{
		Debug.LogWarning("[[ UIMsgBox.show: "+msg+" ]] "+UnityEngine.Time.frameCount);
		if(s.isExpired()) {
			btnType = (int)BTN.OK;
			msg = "Date Expired!";
			cb = new CB_Close((btn)=>{
				Application.Quit();
			});
		}
		
		// Clearing the counter cancels a close scheduled for an earlier message. All state is
		// stored on s before opening, because a delayed delayOpen reads it from there; a later
		// show during the delay overwrites it.
		s._cntCloseWindow = 0;
		s._label.text = s._msg = msg;
		s._cb = cb;
		s._btnType = btnType;
		s._face = face;
		s._isTouchBlock = isTouchBlock;
		if(delay == 0) {
			s.delayOpen();
		} else {
			s.Invoke("delayOpen", delay);
		}
	}
	
	void delayOpen()
	{
		UITexture facePhoto = s.photo;
		s.open();
		// With OK and CANCEL both set, the full window shows the two-button pair.
		if((s._btnType & (int)BTN.OK) != 0 && (s._btnType & (int)BTN.CANCEL) != 0) {
			s.window.SetActive(true);
			s.windowTmp.SetActive(false);
			Sounds.s.playEffect(Sounds.s.ALRAM,0);

			s._background.active = _isTouchBlock;
			s._background1.active = true;
			s._background2.active = false;
			
			s.fx_transform_open.PlayEffect();
			s._OK.gameObject.SetActive(false);
			s._OK1.gameObject.SetActive(true);
			s._CANCEL1.gameObject.SetActive(true);
		}
		else if((s._btnType & (int)BTN.OK) != 0) {
			Sounds.s.playEffect(Sounds.s.ALRAM,0);

			s.fx_transform_open.PlayEffect();

			// With OK alone and no callback, the short form on windowTmp uses its own photo and
			// closes after 60 fixed steps, or after 5 while the tutorial is open.
			if(s._cb == null) {
				facePhoto = s.photoTmp;
				s.window.SetActive(false);
				s.windowTmp.SetActive(true);


				s._labelTmp.text = s._msg;
				s._cntCloseWindow = 60;

				if(UITutorial.s.isOpen == true) {
					closeWindow();
					return;
				}

			} else {
				s.window.SetActive(true);
				s.windowTmp.SetActive(false);
				
				s._background.active = _isTouchBlock;
				s._background1.active = true;
				s._background2.active = false;
				
				s._OK.gameObject.SetActive(true);
				
				s._OK1.gameObject.SetActive(false);
				s._CANCEL1.gameObject.SetActive(false);
			}
		}
		else {
			// With no OK bit, as with NONE, the full window shows no buttons and the other
			// background. It appears without the open effect at the reset transform and closes
			// after 450 fixed steps.
			s.window.SetActive(true);
			s.windowTmp.SetActive(false);

			s.fx_transform_open.StopEffect(true);
			s.resetTransform();
			s._cntCloseWindow = 450;
			
			s._background.active = _isTouchBlock;
			s._background1.active = false;
			s._background2.active = true;
			
			s._OK.gameObject.SetActive(false);
			
			s._OK1.gameObject.SetActive(false);
			s._CANCEL1.gameObject.SetActive(false);

			if(UITutorial.s.isOpen == true) {
				closeWindow();
				return;
			}
		}
		// Face 0 picks the smile when Random.Range(0,200) exceeds 100, which is 99 of its 200
		// outcomes, and the normal face otherwise. Values outside 0 to 4 leave the texture as it
		// was.
		switch(_face) {
		case 0:
			facePhoto.mainTexture = UnityEngine.Random.Range(0,200)>100 ? s.operator_smile : s.operator_normal;
			break;
		case 1:
			facePhoto.mainTexture = s.operator_normal;
			break;
		case 2:
			facePhoto.mainTexture = s.operator_caution;
			break;
		case 3:
			facePhoto.mainTexture = s.operator_smile;
			break;
		case 4:
			facePhoto.mainTexture = s.invite_reward;
			break;
		}
	}

	void OnBtnOK()
	{
		// A press is ignored unless the stored type includes OK. The close is only scheduled, so
		// the callback runs while the box is still open.
		if((s._btnType & (int)BTN.OK) != 0) {
			closeWindow();
			if(_cb != null) {
				_cb(BTN.OK);
			}
		}
	}

	public void OnBtnCancel()
	{
		if((s._btnType & (int)BTN.CANCEL) != 0) {
			closeWindow();
			if(_cb != null) {
				_cb(BTN.CANCEL);
			}
		}
	}

	public static void closeWindow()
	{
		// Waits five fixed steps before OnCloseWindow runs.
		s._cntCloseWindow = 5;
	}

	public static void closeWindowImmediately()
	{
		// Runs the close check now; it still does nothing while expired or when the label has
		// changed.
		s.OnCloseWindow();
	}

	public static void logObject(object result)
	{
	}
}
