/*
 * Runs a particle effect and an optional TrailRenderer through the Fx_Template lifecycle. Awake
 * clears the particle system's start delay and play-on-awake, so only PlayEffectImple starts it.
 * Play applies _power as the emission rate when it is positive and turns the trail on at full
 * time. Stop sets the trail just under full time, which starts the fade in FixedUpdateImple.
 */
using UnityEngine;

[AddComponentMenu ("My/Fx_Particle")]
public class Fx_Particle : Fx_Template
{
	public bool 				_bNoParticle = false;
	TrailRenderer 				_trail;
	public float 				_timeTrail = 1.0f;
	
	void Awake()
	{
		
		_trail = GetComponent<TrailRenderer>();
		if(particleSystem)
		{
			particleSystem.startDelay = 0.0f;
			particleSystem.playOnAwake = false;
		}
	}

	protected override void PlayEffectImple()
	{
		if(bDebug == true) 
		{
			Debug.Log("PlayEffectImple");
		}
		
		base.PlayEffectImple();

		if(_trail)
		{
			_trail.enabled = true;
			_trail.time = _timeTrail;
		}
		
		if(_bNoParticle==false)
		{
			if(particleSystem)
			{
				if(_power>0)
				{
					particleSystem.emissionRate = _power;
				}
				particleSystem.Play();	
			}
			
			if(particleEmitter)
			{
				if(_power>0)
				{
			   		particleEmitter.maxEmission = particleEmitter.minEmission = _power;
				}
				particleEmitter.emit = true;
			}
		}
	}

	protected override void FixedUpdateImple()
	{
		base.FixedUpdateImple();
		if(_trail)
		{
			// While playing, the trail time equals _timeTrail, so this branch is skipped; after
			// stop it shrinks. For example, _timeTrail 1.0 gives 0.9, then 0.84 and so on, and the
			// trail turns off after roughly 15 fixed steps.
			if(_trail.time<_timeTrail)
			{	
				if(_trail.time> 0)
				{
					_trail.time -= 0.06f;
					if(_trail.time <= 0)
					{
						_trail.time = 0;
						_trail.enabled = false;
					}
				}
			}
		}
	}

	protected override void StopEffectImple()
	{
		base.StopEffectImple();
		if(_trail)
		{
			_trail.time = _timeTrail-0.1f;
		}
		if(particleSystem)
		{
			particleSystem.Stop();	
		}
		
		if(particleEmitter)
		{
			particleEmitter.emit = false;
		}
		
		if(bDebug == true) 
		{
			Debug.Log("StopEffectImple");
		}
		
	}
}
