/*
 * Plays a flipbook on a UISprite by setting its sprite name every (_sleepFrame + 1) fixed steps.
 * The sprite cycles through _spriteNames either in a loop or in ping-pong order. Play resets the
 * frame index, the wait counter and the direction, then activates the object; stop deactivates it.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UISprite))]
[AddComponentMenu ("My/Fx_Sprite")]
public class Fx_Sprite : Fx_Template
{
	public UISprite		_uiSprite;						//스프라이트를 참조함
	public 	string[] 	_spriteNames = new string[0];	//스프라이트 애니메이션 키프레임의 이름들

	public int			_sleepFrame = 0;				//애니메이션 중에 다음 프레임까지 생략할 프레임 수

	public bool			_bPingPong =false;				//마지막 프레임에 도달시 처음으로 돌아가지 않고 역으로 출력함
	bool				_bPingPongDirectionForward;

	int 				sleepFrameCnt = 0;
	int					spriteIndex	= 0;

	public 	void Awake()
	{
		// With no names set, it takes every sprite name in the atlas. The names are sorted either
		// way, so keyframes follow name order, not atlas or inspector order.
		if(_uiSprite && _spriteNames.Length == 0)
		{
			_spriteNames = new string[_uiSprite.atlas.spriteList.Count];
			for(int i=0; i<_spriteNames.Length; i++)
			{
				_spriteNames[i] = _uiSprite.atlas.spriteList[i].name;
			}
		}
		Array.Sort( _spriteNames );
	}
	
	protected override void PlayEffectImple()
	{
		sleepFrameCnt = 0;
		spriteIndex = 0;
		_bPingPongDirectionForward = true;
		gameObject.active = true;
	}

	protected override void StopEffectImple()
	{
		this.gameObject.active = false;
	}

	//애니 진행
	protected override void FixedUpdateImple()
	
	{
		if(_spriteNames.Length <= 0)
		{
			return;
		}
		// With _sleepFrame 2, each sprite stays for three fixed steps: one step to show it and two
		// counted down here.
		if(sleepFrameCnt > 0)
		{
			sleepFrameCnt --;
			return;
		}
		sleepFrameCnt = _sleepFrame;
		
		_uiSprite.spriteName = _spriteNames[spriteIndex];
		_uiSprite.MakePixelPerfect();
		// Ping-pong with three names shows indices 0,1,2,2,1,0,0,1. The index is clamped to the
		// end instead of stepping back, so each end frame appears twice in a row.
		if(_bPingPong)
		{
			if(_bPingPongDirectionForward)
			{
				spriteIndex++;
				if(spriteIndex >= _spriteNames.Length)
				{
					_bPingPongDirectionForward = false;
					spriteIndex = _spriteNames.Length-1;
				}
			}
			else 
			{
				spriteIndex--;
				if(spriteIndex < 0)
				{
					_bPingPongDirectionForward = true;
					spriteIndex = 0;
				}
			}
		}
		else 
		{
			spriteIndex ++ ;
			if(spriteIndex >= _spriteNames.Length)
			{
				spriteIndex  = 0;
			}
		}
	}
}
