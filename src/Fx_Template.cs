/*
 * Base effect component that runs a lifecycle counted in fixed steps. PlayEffect arms the
 * start-delay counter, and checkInit starts the effect once the counter reaches _startDelay: it
 * plays the children, records or restores the transform and calls PlayEffectImple. While playing,
 * FixedUpdate billboards toward a camera, counts _life down to StopEffect and calls the per-frame
 * callback. StopEffect starts _nextFx, stops the children and calls StopEffectImple. It then
 * restarts for a loop, or fires the callbacks and pools, destroys, deactivates or disables the
 * object. Subclasses hook in through the three Imple methods.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("My/Fx_Template")]
public class Fx_Template : MonoBehaviour
{
	internal delegate void 		FxCallBack(Vector3 pos);
	public enum 		BILLBOARDTYPE {		NONE,	ALL,	VERTICAL};
	
	public List<GameObject> pool;
	public bool 		bUsePool = false;

	public Fx_Template[]	_childsFx = new Fx_Template[0];	//연결된 다른fx(이 fx가 플레이 될때 같이 플레이되므로 두중복으로 추가해둘 필요는 없음, 또한 스스로를 링크로 빼두면 무한루프가 돌게됨)
	public bool				_bAutoStart = true;			//실행과 동시에 시작하는지 여부 false라면 
	private bool			_bPlaying	= false;
	
	public Fx_Template		_nextFx = null;				//자신이 멈추는 시점에 시작되는 다른 Fx_Template
	public int				_startDelay = 0;			//플레이되자마자 시작하지 않고 몇프레임 딜레이를 줄지
	private int				_startDelayTimer = -1;		//시작타이머 deplay에 도달하면 초기화함, 초기화시 -1
	public int				_life = -1;					//몇프레임동안 살지
	internal int			_lifeTimer = -1;
	public bool				_lifeLoop = false;			//생명이 종료된 이후에 다시 같은 생명으로 시작할지
	
	public bool				_dontInitTransformWhenPlay=false;
	
	public bool 			_stopedDisable = false;
	public bool 			_stopedEnactivate = false;
	public bool 			_stopedDestroy = false;
	
	public GameObject		_target = null;					//공격 목표
	public Vector3			_targetPos = new Vector3(0,0,0);//공격 목표 위치
	public GameObject		_start = null;					//공격 시작 지점
	public Vector3			_startPos = new Vector3(0,0,0);	//공격 시작 지점 위치
	public Vector3			_startLocalRot = new Vector3(0,0,0);
	public int				_power = -1;					//공격력
	
	public bool				_bShakeCamera=false;			//이 효과가 재생될 때 카메라를 흔들지 여부
	
	internal FxCallBack		_stopCallBack = null;
	internal FxCallBack		_frameCallBack = null;			//매프레임마다 콜되는 함수
	
	public BILLBOARDTYPE 	_billBoardType = BILLBOARDTYPE.NONE;	//카메라를 바라보게 만드는 타입
	public Camera			_billBoardCamera = null;		//바라 볼 카메라
	public float			_billBoardDistance  = 0.0f;		//빌보드 카메라에서 특정 거리를 두고 계속 떨어지게 만드는 기능
	
	
	protected Vector3		_originalRotation;
	protected Vector3 		_originalLocalPosition;
	protected Vector3 		_originalLocalScale;
	protected Quaternion 	_originalLocalRotation;
	
	protected Vector3 		_position;
	
	public GameObject 		_eventTarget = null;			//자신의 스크립트 callback함수를 가진 gameobject
	public string 			_eventFunction = "";			//call back함수 이름
	
	protected bool _bFirstPlay = true;
	bool bNeedInit = true;
	
	public bool 			bDebug = false;

    public string Fx_Template______________________ = "______________________";

    public void OnEnable ()
	{
        if (_bAutoStart)
        {
            PlayEffect();
        }
        else if (_startDelayTimer != 0)	// not the activation by PlayEffect, whose start is under way
        {
            StopEffect(true);
        }
	}

    /// <summary>
    /// Calling FixedUpdate here lets an effect with zero delay start in its first frame instead of
    /// waiting for the first physics step.
    /// </summary>
    public virtual void Start()
	{
		FixedUpdate();
	}
	
	//타겟 오브젝트에 포지션 갱신
	public void UpdateStartTargetPos ()
	{
		if(_target)
		{
			_targetPos = _target.transform.position;
		}
		if(_start)
		{
			_startPos = _start.transform.position;
		}
	}
	
	public bool isPlaying ()
	{
		return _bPlaying;
	}
	
	public virtual void PlayEffect()
	{
		if(_bPlaying == true)
		{	
			return;
		}
		enabled = true;
		// Set before the object is activated, so that OnEnable with _bAutoStart false sees a start
		// under way and does not force a stop. With _startDelay 0, the checkInit below starts the
		// effect at once.
		_startDelayTimer = 0;
		
		if(!gameObject.active)
		{
			if(_stopedDisable == true)
			{
				enabled = true;
			}
			else if(_stopedEnactivate == true)
			{
				gameObject.SetActiveRecursively(true);
			}
			else 
			{
				if(particleSystem)
				{
					particleSystem.Clear();	
				}
				
				gameObject.active = true;
			}
		}

		checkInit();
	}
	
	public virtual void PlayEffect(Vector3 vstart, Vector3 vtarget, GameObject start, GameObject target)
	{
		_start = start;
		_target = target;
		_targetPos = vtarget;
		_startPos = vstart;

		PlayEffect();
	}
	
	public virtual void StopEffect()
	{
		StopEffect(false);
	}

	/// <summary>
	/// A forced stop runs even when the effect is idle and passes the force on to the children. It
	/// skips looping, callbacks and the after-stop handling.
	/// </summary>
	public void StopEffect(bool bForceStop)
	{	
		if(_bPlaying == true || bForceStop== true)
		{	
			//------------------이벤트 콜
			if(_bPlaying && _nextFx)
			{
				_nextFx.PlayEffect();
			}
			
			for(int i=0; i<_childsFx.Length; i++)
			{
				if(_childsFx[i]!= this && _childsFx[i].isPlaying())
				{
					_childsFx[i].StopEffect(bForceStop);
				}
			}
			
			StopEffectImple();
			
			_bPlaying = false;
			_lifeTimer = 0;
			_startDelayTimer = -1;


			if(bForceStop == false)
			{
				// A zero delay is raised to 1, so the restart waits for later FixedUpdate calls
				// instead of starting within this call; the raised _startDelay stays for later
				// plays.
				if(_lifeLoop == true)
				{
					if(_startDelay == 0) {
						_startDelay = 1;
					}
					PlayEffect();
					return;
				}
				
				//------------------콜백 호출
				if(_stopCallBack != null)
				{	
					_stopCallBack(_position);
				} 
				
				if(_eventTarget)
				{
					_eventTarget.SendMessage(_eventFunction, SendMessageOptions.DontRequireReceiver);
				}
				
				//------------------멈추고나서 해야하는 일
				if(bUsePool)
				{
					gameObject.transform.parent = null;
					pool.Add(gameObject);
					_stopedEnactivate = true;
					gameObject.SetActiveRecursively(false);
				}
				else if(_stopedDestroy == true)
				{
					Destroy(gameObject);
				}
				else if(_stopedEnactivate == true)	
				{
					gameObject.SetActiveRecursively(false);
				}
				else if(_stopedDisable == true)
				{	
					enabled = false;
				}
			}//if(bForceStop == false)
		}
	}
	
	
	void checkInit ()
	{
		if(_bPlaying == true)
		{
			return;
		}

		// With _startDelay 3, PlayEffect sets 0. Each FixedUpdate then checks and increments the
		// counter (0, 1, 2), so the effect starts on the fourth FixedUpdate after PlayEffect.
		if(_startDelayTimer >= _startDelay)
		{
			for(int i=0; i<_childsFx.Length; i++)
			{
				if(_childsFx[i]!= this)
				{
					_childsFx[i].PlayEffect();
				}
			}
			
			// The first play stores the transform as the baseline and adds _startLocalRot to the
			// stored rotation. That offset reaches the transform only when later plays restore it,
			// unless _dontInitTransformWhenPlay is set.
			if(_bFirstPlay == true)
			{
				_originalLocalPosition = transform.localPosition;
				_originalLocalRotation = Quaternion.Euler(_startLocalRot + transform.localRotation.eulerAngles);
				_originalLocalScale = transform.localScale;
			}
			else 
			{
				if(_dontInitTransformWhenPlay==false)
				{
					transform.localPosition = _originalLocalPosition;
					transform.localScale = _originalLocalScale;
					transform.localRotation = _originalLocalRotation;
				}
			}
			
			_originalRotation = transform.rotation.eulerAngles;
			
			_position = transform.position;
			
			// A _life of 0 or -1 never ends the effect, because FixedUpdate counts down only above
			// zero. With _life 3, the starting FixedUpdate already drops it to 2, so the stop
			// comes on the third step.
			_lifeTimer = _life;
			_bPlaying = true;
			_startDelayTimer = -1;
			
			PlayEffectImple();
			
			_bFirstPlay = false;
			
			//play audio when effect start
			if(audio && !audio.isPlaying)
				audio.Play();
		}
	}
	
		
	void FixedUpdate ()
	{		
		checkInit();

        
		if(_startDelayTimer != -1)
		{
			_startDelayTimer ++;
		}

		FixedUpdateImple();
		
		if(_bPlaying == true)
		{			
			if(_billBoardType != BILLBOARDTYPE.NONE)
			{
				Vector3 cameraPos = (_billBoardCamera) ? _billBoardCamera.transform.position : Camera.mainCamera.transform.position;
				
				switch(_billBoardType)
				{
				case BILLBOARDTYPE.ALL:			transform.LookAt(cameraPos);		break;
				// Keeps the x and z rotation captured at start and takes only the yaw from LookAt,
				// so the effect turns around its vertical axis only.
				case BILLBOARDTYPE.VERTICAL:	transform.LookAt(cameraPos);		transform.rotation = Quaternion.Euler( _originalRotation.x, transform.rotation.eulerAngles.y, _originalRotation.z);	break;
				}
			}
			
			if(_billBoardDistance > 0.0f)
			{
				Vector3 cameraPos = (_billBoardCamera) ? _billBoardCamera.transform.position : Camera.mainCamera.transform.position;
				
				// Places the effect _billBoardDistance units from its start position toward the
				// camera. This is recomputed each step, so it follows a moving camera.
				transform.position = _position + ( (cameraPos - _position).normalized * _billBoardDistance);
			}
			
			
			//_life이 계산되는 동안에만 작동함
			if(_lifeTimer > 0)
			{
				_lifeTimer -- ;
				if(_lifeTimer == 0)
				{
					StopEffect(false);
				}
			}
			
			if(_frameCallBack != null)
			{	
				_frameCallBack(_position);
			} 
		
		}
	}
	
	protected virtual void PlayEffectImple()
	{
		
	}
	
	protected virtual void StopEffectImple()
	{
		
	}
    
    protected virtual void FixedUpdateImple()
	{
		
	}
}
