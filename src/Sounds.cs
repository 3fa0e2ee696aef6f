/*
 * Singleton audio manager with one looping music source and an array of effect channels.
 * playEffect looks for an idle channel, with an optional per-clip cap. Music playback follows the
 * bMusic flag and pauses and resumes with the application.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {
	
	public AudioClip EXPLOSION;
	public AudioClip EXPLOSION_BOSS;
	
	public AudioClip CASH;
	public AudioClip STAR_GOAL;
	public AudioClip STAR_EAT;	
	public AudioClip ENEMY_FIRE;

	public AudioClip MENU;

	public AudioClip ALRAM;	
	public AudioClip WIN;
	public AudioClip FAIL;	
	
	public AudioClip FIRE;
	public AudioClip RELOAD;
	public AudioClip SIREN;
	public AudioClip SIREN_BOMB;
	public AudioClip BUTTON;
	public AudioClip BUTTON_CANCEL;
		
	public AudioClip BGM_HOME;	
	public AudioClip BGM_FIGHT;
	public AudioClip BGM_BOSS;
	public AudioClip GO;
	
	public AudioSource _channelMusic;
	public AudioSource[] _channel;

	public static bool bMusic = true;
	public static bool bEffect = true;
	
	private static float _volumeMusic = 1.0f;
	public static float volumeEffect = 1.0f;
	/// <summary>
	/// The setter pushes the new volume straight to the music channel once an instance exists;
	/// volumeEffect is applied on each effect play instead.
	/// </summary>
	public static float volumeMusic{
		get{ return _volumeMusic;}
		set{
			_volumeMusic = value;
			if( s != null )
			{
				s._channelMusic.volume = _volumeMusic;
			}			
		}
	}
	

	public AudioClip[] shipAttack;
	public AudioClip[] shipSP;
	public AudioClip[] shipBomb;

	
	public static Sounds s;
	
	void Awake()
	{
		s = this;
	}

	void Start()
	{
		_channelMusic.loop = true;
	}	
	
    void OnApplicationPause(bool bPause)
    {
        if (bPause)
        {
			stopMusic();
        }
        else if (Time.time > 2)
        {
			resumeMusic();
        }
    }
	
	/// <summary>
	/// Applies the current music and effect flags to playback, then persists the settings.
	/// </summary>
	public void save()
	{
		if( bMusic )
		{
			resumeMusic();
			
		}else{
			stopMusic();
		}
		if( !bEffect )
		{
			foreach( AudioSource s in _channel)
			{
				s.Stop();
			}
		}
		
		SaveData.saveSetting();
	}
	
	//반복음은 maxChannel을 1로 함
	public void playEffect(AudioClip clip, int maxChannel = 0)
	{
		if( !bEffect )
			return;
		
		AudioSource _source= getAvailableChannel(clip, maxChannel);
		
		// maxChannel 0 means uncapped: with no idle channel, channel 0 is interrupted. With a cap,
		// for example maxChannel 2 while two channels already play this clip, nothing plays.
		if( _source == null && maxChannel == 0 )
		{
			_source = _channel[0];
		}
		
		if( _source != null )
		{
			// The clip is swapped only when it differs, and Play restarts the channel from the
			// beginning.
			if( _source.clip != clip )
			{
				_source.Stop();
				_source.clip = clip;
			}
			_source.volume = Sounds.volumeEffect;
			_source.Play();
		}
	}
	
	public void playMusic(AudioClip clip)
	{
		AudioSource a = _channelMusic;
		a.volume = Sounds.volumeMusic;
		
		// Requesting the clip already loaded does not restart it; it only starts again if it had
		// stopped.
		if( clip == a.clip)
		{
			if( bMusic && a.isPlaying == false)
			{
				a.Play();
			}
		}
		else
		{
			a.clip = clip;
			if( Sounds.bMusic )
			{
				a.Play();
			}
		}
	}
	
	void resumeMusic()
	{
		if( Sounds.bMusic )
		{
			if( _channelMusic.clip != null )
			{
				_channelMusic.Play();
			}
		}
	}
	
	public void stopMusic()
	{
		// Pause keeps the playback position, so resumeMusic continues from the same point.
		_channelMusic.Pause();
	}
	
	
	AudioSource getAvailableChannel(AudioClip clip, int maxChannel)
	{
		AudioSource avail = null;
		int still = 0;
		// Counts channels currently playing this clip, and keeps the last idle channel in array
		// order as the candidate.
		foreach( AudioSource s in _channel)		
		{
			if( s.isPlaying )
			{
				if( s.clip == clip)
				{
					still++;
				}
			}
			else
			{
				avail = s;
			}
		}
		
		if( maxChannel != 0 && still >= maxChannel )
		{
			return null;
		}
		
		return avail;
	}
}
