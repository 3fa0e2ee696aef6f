/*
 * Runs a pooled 2D pickup effect. PlayEffect takes a free instance from the static pool for its
 * type (0, 1 or 2) or instantiates the matching prefab, and init places it with a random goal
 * offset. FixedUpdate then moves it through its states. It first drifts toward the scattered goal,
 * then falls (bFlow), optionally pulled toward the striker's x. Once the striker comes within
 * eatingRange it flies to the goal star (bEat), and on arrival grows (bExplode) until release
 * awards its score. release deactivates the object and appends it to its type's pool for reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class FxKillMark : MonoBehaviour {
	
	/// <summary>
	/// World-space position of the UI goal star, shared by all marks. Vector3.zero means it is not
	/// computed yet, so startEat converts it from UI coordinates only once.
	/// </summary>
	public static Vector3 posGoalStar = Vector3.zero;
	
	private Vector3 pos;
	private Vector3 posGoal;
	
	private Vector3 rot;
	private Vector3 rotGoal;
	
	private Vector3 size;
	private Vector3 sizeGoal;
	
	private float lifeTime = 0;
	private float life = 0;
	private float speed = 0;
	
	private bool bRand = false;
	
	private Color colorFrom;
	
	private bool bEat = false;
	private bool bExplode = false;
	private bool bFlow = false;
	private bool bMagnet = false;
	
	/// <summary>
	/// Free pools, one per type value. PlayEffect removes an instance from the front and release
	/// appends it back, so type must be 0, 1 or 2 for any list to be chosen.
	/// </summary>
	public static List<FxKillMark> _fxList0 = new List<FxKillMark>();
	public static List<FxKillMark> _fxList1 = new List<FxKillMark>();
	public static List<FxKillMark> _fxList2 = new List<FxKillMark>();
	private int val;
	private int type;
	
	private float fspeed;
	
	private Vector3 originalScale;
	
	/// <summary>
	/// World-unit distance from the striker under which the mark switches to flying toward the goal
	/// star.
	/// </summary>
	private int eatingRange;
	
	public void init(Vector3 pos, string number, float _size, float life, float speed, float randRange, int val, Color clr, int type)
	{
		eatingRange = 40;
		
		fspeed = 0.01f;
		// A pooled instance keeps its old state, so every phase flag is cleared here. posGoal is
		// only rescattered below, up to randRange on each axis, when randRange is positive.
		bEat = bExplode = bFlow = bMagnet = false;
		
		// Flattening z keeps the distance checks in FixedUpdate two-dimensional, matching the
		// striker position, whose z is also zeroed.
		pos.z = 0;
		
		if( randRange > 0 )
		{
			posGoal.x = pos.x + UnityEngine.Random.Range(-randRange,randRange);
			posGoal.y = pos.y + UnityEngine.Random.Range(-randRange,randRange);
			// This scales the parameter before it is stored below, giving 0.5x to 1.5x variation;
			// for example, a speed of 2 becomes something between 1 and 3.
			speed *= UnityEngine.Random.Range(0.5f, 1.5f);				
		}

		gameObject.active = true;

		this.life = life;
		this.speed = speed;
		bRand = bRand;
		this.pos = pos;
		this.val = val;
		this.type = type;

		// All three types are parented under the type-0 template's parent, so they share one
		// container in the scene.
		gameObject.transform.parent = MyGlobal.s.fx_killmark0.transform.parent;
		gameObject.transform.position = pos;
		// The scale is recorded here so release can undo the growth applied during the explosion
		// phase.
		originalScale = transform.localScale;

		gameObject.transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0,360) );

		lifeTime = 0;
		colorFrom = clr;
	}
	
	
	public static void ClearAll()
	{
		// The single-argument GetComponentsInChildren skips inactive objects, so marks already in
		// a pool are not released and appended a second time.
		Component[] cs = MyGlobal.s.fx_number.transform.parent.GetComponentsInChildren(typeof(FxKillMark));
		foreach( FxKillMark c in cs)
		{
			c.release(false);
		}
	}

	
	public static void PlayEffect(Color clr, Vector3 pos, string number, float size, float life, float speed, float randRange, int val, int type )
	{
		FxKillMark fx = null;
		
		List<FxKillMark> list = null;
		switch( type )
		{
		case 0:
			list = _fxList0;
			break;
		case 1:
			list = _fxList1;
			break;
		case 2:
			list = _fxList2;
			break;
		}
		
		// Reuses the oldest pooled instance; a new object is created only when this type's pool is
		// empty.
		if( list.Count > 0)
		{
			fx = list[0];
			list.RemoveAt(0);
		}
		else
		{
			GameObject go = null;
			switch( type )
			{
			case 0:
				go =  (GameObject)UnityEngine.Object.Instantiate(MyGlobal.s.fx_killmark0) ;
				break;
			case 1:
				go =  (GameObject)UnityEngine.Object.Instantiate(MyGlobal.s.fx_killmark1) ;
				break;
			case 2:
				go =  (GameObject)UnityEngine.Object.Instantiate(MyGlobal.s.fx_killmark2) ;
				break;
			}
			fx = go.GetComponent<FxKillMark>();
		}

		fx.init(pos, number, size, life, speed, randRange, val, clr, type);
	}
	
	void FixedUpdate()
	{
		// The step below is a fixed 0.5 per call rather than Time.fixedDeltaTime, so the motion is
		// tied to the fixed-update rate. Nothing moves while the game is paused.
		if( ScreenGame.bPause) return;
		
		const float deltaTime = 0.5f;
		if( bExplode )
		{
			lifeTime += deltaTime;
			// Each step doubles the scale (1 + 0.5 * 2). lifeTime is 0.5 after the first step,
			// which does not pass the check, and 1.0 after the second, so the mark reaches 4x
			// before being released.
			transform.localScale = transform.localScale * (1+deltaTime*2);
			
			if( lifeTime > 0.5 )
			{
				release(true);
				return;
			}
		}
		else if( bEat )
		{
			// Within 5 units the mark snaps onto the goal, and the explosion starts on the next
			// step. Meanwhile the rotation eases from -720 toward 0 degrees.
			if( (posGoal-pos).magnitude < 5 )
			{
				pos = posGoal;
				lifeTime = 0;
				
				bExplode = true;
			}
			rot = Vector3.Lerp(rot, rotGoal, fspeed);
			transform.localRotation = Quaternion.Euler(rot);
			
		}else{
			// The striker is checked in both the scatter and fall phases, so a mark can be
			// collected at any point before it is recycled.
			if( !GameManager.s.striker.destroyed )
			{
				Vector3 p2 = GameManager.s.striker.unit2D.transform.position;
				p2.z = 0;
				float dist = (p2-transform.position).magnitude;		
				if( dist < eatingRange )
				{
					startEat();
					return;
				}
			}

			if( bFlow)
			{
				Vector3 p2 = GameManager.s.striker.unit2D.transform.position;
				// The magnet latches on: once the horizontal gap drops below 160 with
				// SaveData.magnetic_plus set, bMagnet stays true until the next init.
				if( bMagnet == false && SaveData.magnetic_plus  )
				{
					float distX = Mathf.Abs( p2.x - transform.position.x );
					
					if( distX < 160 )
					{
						bMagnet = true;
					}
				}
				if( bMagnet )
				{
					pos.x = Mathf.Lerp(pos.x, p2.x, .07f);
				}
				
				// Fall speed grows by 1.3 per step while below 24. Starting from 0, it is 23.4
				// after 18 steps and 24.7 after 19, then stays there.
				if( fspeed < 24 ) 
				{
					fspeed += deltaTime*2.6f;
				}
				pos.y -= fspeed;
				transform.position = pos;
			
				transform.Rotate( Vector3.back, deltaTime*2 );
				
				// A mark that falls below y = -420 is recycled without awarding score.
				if( pos.y < -420 )
				{
					release(false);		
				}
				
				return;
			}
			else
			{
				// The scatter phase ends within 1 unit of the goal. fspeed is reset so the fall
				// starts from rest.
				if( (posGoal-pos).magnitude < 1 )
				{
					bFlow = true;
					fspeed = 0;
				}
				lifeTime += deltaTime;
				
			}
		}
		

		// This is the shared lerp for the scatter and eat phases. The fraction starts at 0.01 and
		// grows by 0.02 per step, so the approach speeds up; by about the 50th step it reaches 1
		// and lands exactly on posGoal.
		fspeed += deltaTime*.04f;
		pos = Vector3.Lerp(pos, posGoal, fspeed);
		transform.position = pos;
	}
	
	public void startEat()
	{
		// Only the first collected mark does the UI-to-world conversion; later marks reuse the
		// cached posGoalStar.
		if( posGoalStar == Vector3.zero )
		{
			Vector3 pp = MyGlobal.s.uiCamera.WorldToScreenPoint(MyGlobal.s.uiGoalStar.transform.position);
			posGoalStar= MyGlobal.s.mainCamera.ScreenToWorldPoint(pp);
			posGoalStar.z = 0;
		}
		
		
		// The mark starts two full turns back (-720 degrees) and unwinds to 0 while flying to the
		// star.
		rot = new Vector3(0, 0, -720);
		rotGoal = Vector3.zero;
		fspeed = 0.01f;
		posGoal = posGoalStar;
		bEat = true;
		Sounds.s.playEffect(Sounds.s.STAR_EAT, 2);
	}
		
	public void release(bool bEat)
	{
		// The parameter shadows the field. Only a collected mark (true) plays the goal sound and
		// adds val to tmp_score; ClearAll and the off-screen fall pass false.
		if( bEat )
		{
			Sounds.s.playEffect(Sounds.s.STAR_GOAL, 3);
			SaveData.tmp_score.Value += val;			
		}
		
		lifeTime = 0;
		gameObject.active = false;
		transform.localScale = originalScale;
		List<FxKillMark> list = null;
		switch( type )
		{
		case 0:
			list = _fxList0;
			break;
		case 1:
			list = _fxList1;
			break;
		case 2:
			list = _fxList2;
			break;
		}		
		list.Add(this);
	}
}
