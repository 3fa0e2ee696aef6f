/*
 * Runs pooled floating text. PlayEffect reuses an instance from _fxList or instantiates the
 * fx_number prefab, and init sets the label text, scale and position. Update then raises the text
 * at speed units per second and, after 0.5 s, fades its alpha to zero by the end of life. At that
 * point release deactivates it and puts it back in the pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class FxNumber : MonoBehaviour {
	
	private Vector3 pos;
	
	private float lifeTime = 0;
	private float life = 0;
	private float speed = 0;
	
	private bool bRand = false;
	
	public UILabel _label;
	public TweenColor tweenColor;
	Color colorFrom;
	
	
	public static List<FxNumber> _fxList = new List<FxNumber>();
	
	public void init(Vector3 pos, string number, float size, float life, float speed, float randRange, Color clr)
	{
		if( randRange > 0 )
		{
			// Only x is jittered, and speed is varied 0.5x to 1.5x before being stored.
			pos.x = pos.x + UnityEngine.Random.Range(-randRange,randRange);
			speed *= UnityEngine.Random.Range(0.5f, 1.5f);
		}

		gameObject.active = true;

		this.life = life;
		this.speed = speed;
		bRand = bRand;
		this.pos = pos;

		gameObject.transform.parent = MyGlobal.s.fx_number.transform.parent;
		gameObject.transform.position = pos;
		gameObject.transform.localScale = Vector3.one * size;
		
		_label.text = number;
		
		lifeTime = 0;
		colorFrom = clr;
	}
	
	
	public static void ClearAll()
	{
		// Only active labels are found, so pooled ones are not added to _fxList again.
		Component[] cs = MyGlobal.s.fx_number.transform.parent.GetComponentsInChildren(typeof(FxNumber));
		foreach( FxNumber c in cs)
		{
			c.release();
		}
	}
	
	public static void PlayEffect(Color clr, Vector3 pos, string number, float size = 0.07f, float life = 2.5f, float speed = .1f, float randRange = 0)
	{
		FxNumber fx = null;
		
		if( _fxList.Count > 0)
		{
			fx = _fxList[0];
			_fxList.RemoveAt(0);
		}
		else
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(MyGlobal.s.fx_number) ;
			fx = go.GetComponent<FxNumber>();
		}
		
		fx.init(pos, number, size, life, speed, randRange, clr);
	}
	
	void Update()
	{
		lifeTime += Time.deltaTime;
		
		// release deactivates the object, but the rest of this Update still runs once this frame.
		if( lifeTime > life )
		{
			release();			
		}
		
		pos.y += Time.deltaTime*speed;
		transform.position = pos;
		if( lifeTime > 0.5f)
		{
			// Alpha falls linearly over the remaining life - 0.5 seconds. With life 2.5 it drops
			// by deltaTime / 2 each frame, going from 1 at 0.5 s to 0 at 2.5 s.
			colorFrom.a -= Time.deltaTime/(life-0.5f);
			if( colorFrom.a < 0 )
			{
				colorFrom.a = 0;
			}
		}
		
		_label.color = colorFrom;
	}
		

	public void release()
	{
		lifeTime = 0;
		gameObject.active = false;
		FxNumber._fxList.Add(this);
	}
}
