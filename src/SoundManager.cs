/*
 * Gives all scripts static access to the AudioSources it looks up by object name in Start. Each
 * play method first checks the matching GeneralSettings toggle. Some sounds are skipped while they
 * are already playing, so rapid calls don't restart them. Background music is muted by setting its
 * volume to zero rather than stopped, so it keeps its place and can be brought back by volume
 * alone.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public static AudioSource throwClip;
	public static AudioSource woodClickClip;
	public static AudioSource glassClickClip;
	public static AudioSource countdownClip;
	public static AudioSource dropClip;
	public static AudioSource explosionClip;
	public static AudioSource breakingGlassClip;
	public static AudioSource wrongClip;
	public static AudioSource correctClip;
	public static AudioSource timeUpClip;
	public static AudioSource coinClip;
	
	public static AudioSource backgroundMusic;
	
	public static AudioSource keyClip;
	
	void Awake () 
	{

	}
	
	// Use this for initialization
	void Start () 
	{
		// Each lookup needs an active object with that name and an AudioSource on it; until Start
		// has run, every play method below would find a null field.
		throwClip = GameObject.Find("ThrowSound").GetComponent<AudioSource>();
		woodClickClip = GameObject.Find("WoodClickSound").GetComponent<AudioSource>();
		glassClickClip = GameObject.Find("GlassClickSound").GetComponent<AudioSource>();
		countdownClip = GameObject.Find("CountdownSound").GetComponent<AudioSource>();
		dropClip = GameObject.Find("DropSound").GetComponent<AudioSource>();
		explosionClip = GameObject.Find("ExplosionSound").GetComponent<AudioSource>();
		breakingGlassClip = GameObject.Find("BreakingGlassSound").GetComponent<AudioSource>();
		wrongClip = GameObject.Find("WrongSound").GetComponent<AudioSource>();
		correctClip = GameObject.Find("CorrectSound").GetComponent<AudioSource>();
		timeUpClip = GameObject.Find("TimeUpSound").GetComponent<AudioSource>();
		coinClip = GameObject.Find("CoinSound").GetComponent<AudioSource>();
		backgroundMusic = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
		keyClip = GameObject.Find("KeySound").GetComponent<AudioSource>();
	}
	
	public static void Vibrate()
	{
		if(GeneralSettings.VibrationOn)
		{
			Handheld.Vibrate();
		}
	}
	
	public static void PlayThrowClip()
	{
		if(GeneralSettings.SoundOn)
		{
			throwClip.Play();
		}
    }
	
	public static void PlayWoodClickClip()
	{
		if(GeneralSettings.SoundOn)
		{
			woodClickClip.Play();
		}
    }
	
	public static void PlayGlassClickClip()
	{
		if(GeneralSettings.SoundOn)
		{
			glassClickClip.Play();
		}
    }
	
	public static void PlayCountdownClip()
	{
		if(GeneralSettings.SoundOn)
		{
			countdownClip.Play();
		}
    }
	
	/// <summary>
	/// Drop, explosion, time-up, coin and the second correct sound are skipped while already
	/// playing, unlike the others, which restart on each call.
	/// </summary>
	public static void PlayDropClip()
	{
		if(!dropClip.isPlaying && GeneralSettings.SoundOn)
		{
			dropClip.Play();
		}
    }
	
	public static void PlayExplosionClip()
	{
		if(!explosionClip.isPlaying && GeneralSettings.SoundOn)
		{
			explosionClip.Play();
		}
    }
	
	public static void PlayBreakingGlassClip()
	{
		if(GeneralSettings.SoundOn)
		{
			breakingGlassClip.Play();
		}
    }
	
	public static void PlayWrongClip()
	{
		if(GeneralSettings.SoundOn)
		{
			wrongClip.Play();
		}
    }
	
	public static void PlayCorrectClip()
	{
		if(GeneralSettings.SoundOn)
		{
			correctClip.Play();
		}
    }
	
	/// <summary>
	/// Uses the same source as PlayCorrectClip but never cuts off a clip that is still playing.
	/// </summary>
	public static void PlayCorrectClip2()
	{
		if(!correctClip.isPlaying && GeneralSettings.SoundOn)
		{
			correctClip.Play();
		}
    }
	
	public static void PlayTimeUpClip()
	{
		if(!timeUpClip.isPlaying && GeneralSettings.SoundOn)
		{
			timeUpClip.Play();
		}
    }
	
	public static void PlayCoinSound()
	{
		if(!coinClip.isPlaying && GeneralSettings.SoundOn)
		{
			coinClip.Play();
		}
    }
	
	public static void PlayKeySound()
	{
		if(GeneralSettings.SoundOn)
		{
			keyClip.Play();
		}
    }
	
	/// <summary>
	/// Starts the music at volume 0.1 if it is stopped, or raises it back to 0.1 if
	/// PlayBackgroundMusicOff muted it; music playing at any other volume is left alone.
	/// </summary>
	public static void PlayBackgroundMusic()
	{
		Debug.Log(backgroundMusic.isPlaying);
		Debug.Log(GeneralSettings.MusicOn);
		
		if(!backgroundMusic.isPlaying && GeneralSettings.MusicOn)
		{
			
			Debug.Log("play bg music!!");
			backgroundMusic.Play();
			backgroundMusic.volume = 0.1f;
			
		}
		else if(backgroundMusic.isPlaying && GeneralSettings.MusicOn && backgroundMusic.volume == 0)
		{
			backgroundMusic.volume = 0.1f;	
		}
		
    }
	
	/// <summary>
	/// Acts only when MusicOn is already false and the music is playing, dropping the volume to 0
	/// so PlayBackgroundMusic can later resume it in place.
	/// </summary>
	public static void PlayBackgroundMusicOff()
	{

		if(backgroundMusic.isPlaying && !GeneralSettings.MusicOn)
		{

			backgroundMusic.volume = 0f;
		}
    }
	
}
