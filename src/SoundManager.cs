/*
 * Plays the game's audio through separate AudioSources: background music, a goat movement loop, a
 * countdown, and two effect channels. Other scripts reach it through SharedController, which
 * returns the first instance to wake. Each Play method assigns a clip to its channel and plays it.
 * Setting the clip restarts that source, so a new sound on hitSource or effects2Source cuts off
 * the one already playing there. A random goat sound plays every 35 seconds.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public AudioSource backgroundSource;
	public AudioSource musicSource;
	public AudioSource effectsSource;
	public AudioSource hitSource;
	public AudioSource countDownSource;
	public AudioSource effects2Source;
	
	public AudioClip[] goatSounds;
	public AudioClip vehcleHitClip;
	public AudioClip impactClip;
	public AudioClip metalCollisionClip;
	public AudioClip woodCollisionClip;
	public AudioClip treeSound;
	public AudioClip cheerSound;
	public AudioClip carHitClip;
	public AudioClip shockClip;
	public AudioClip fallingLeavesClip;
	public AudioClip snowStormClip;
	public AudioClip sheepClip;
	public AudioClip boltClip;
	public AudioClip waterClip;
	public AudioClip timeIncrementSound;
	public AudioClip dinoStartingSound;
	public AudioClip cowClip;
	public AudioClip horseClip;
	public AudioClip horseClip2;
	public AudioClip[] explosionSounds;
	public AudioClip[] audienceSounds;
	
	public AudioClip[] backgroundMusics;
	
	private static SoundManager sharedInstance;
	void Awake()
	{
		// The first instance becomes the shared one, yet every instance still runs the music code
		// below.
		if(sharedInstance == null)
		{
			sharedInstance = this;
		}
		
		// Missing keys read as 0. The index cycles 0, 1, 2, 3, 0, so each load plays the next
		// track, and backgroundMusics needs at least four entries.
		int key = PlayerPrefs.GetInt("MusicKey");
		
		backgroundSource.clip = backgroundMusics[key];
		backgroundSource.Play();
		
		key++;
		if(key > 3)
		{
			key = 0;
		}
		
		PlayerPrefs.SetInt("MusicKey", key);
		PlayerPrefs.Save();
		
	}
	
	void Start () {
		
		// The first sound plays after 35 seconds, then every 35 seconds.
		InvokeRepeating("PlayRandomSound", 35f, 35f);
		
	}
	
	public void PlayGoatMove()
	{
		// Starts the loop only if it is not already playing, so repeated calls during movement do
		// not restart it.
		if(!musicSource.isPlaying)
		{
			musicSource.Play();
		}
	}
	
	public void PlayCarHitClip()
	{
		effects2Source.clip = carHitClip;
		effects2Source.Play();
	}
	
	public void PlayFallingLeavesClip()
	{
		effects2Source.clip = fallingLeavesClip;
		effects2Source.Play();
	}
	
	public void PlayShockClip()
	{
		effects2Source.clip = shockClip;
		effects2Source.Play();
	}
	
	public void PlaySnowClip()
	{
		effects2Source.clip = snowStormClip;
		effects2Source.Play();
	}
	
	public void PlayMetalSound()
	{
		hitSource.clip = metalCollisionClip;
		hitSource.Play();
	}
	
	public void PlayImpactSound()
	{
		hitSource.clip = impactClip;
		hitSource.Play();
	}
	
	public void PlayWoodSound()
	{
		hitSource.clip = woodCollisionClip;
		hitSource.Play();

	}
	
	public void PlayVehicleSound()
	{
		hitSource.clip = vehcleHitClip;
		hitSource.Play();
	}
	
	public void PlayTreeSound()
	{
		hitSource.clip = treeSound;
		hitSource.Play();
	}
	
	public void PlayCheerSound()
	{
		hitSource.clip = cheerSound;
		hitSource.Play();
	}
	
	public void PlayExplosionSound()
	{
		// The integer Random.Range excludes its upper bound, so any index of the array can be
		// chosen.
		effects2Source.clip = explosionSounds[Random.Range(0, explosionSounds.Length)];
		effects2Source.Play();
	}
	
	public void PlayAudienceSound()
	{
		hitSource.clip = audienceSounds[Random.Range(0, audienceSounds.Length)];
		hitSource.Play();
	}

	public void PlayCountDownSound()
	{
		countDownSource.Play();
	}
	
	public void StopGoatMove()
	{
		musicSource.Stop();
	}
	
	public void PlaySheepSound()
	{
		hitSource.clip = sheepClip;
		hitSource.Play();
	}
	
	public void PlayWaterClip()
	{
		hitSource.clip = waterClip;
		hitSource.Play();
	}
	
	public void PlayBoltClip()
	{
		hitSource.clip = boltClip;
		hitSource.Play();
	}
	
	public void PlayTimeIncrementSound()
	{
		effects2Source.clip = timeIncrementSound;
		effects2Source.Play();
	}
	
	public void PlayDinoStartingSound()
	{
		effects2Source.clip = dinoStartingSound;
		effects2Source.Play();
	}
	
	public void PlayCowSound()
	{
		hitSource.clip = cowClip;
		hitSource.Play();
	}
	
	/// <summary>
	/// Uses horseClip2 on hitSource, while PlayNeighSound plays horseClip on effects2Source. The
	/// two can therefore sound at the same time.
	/// </summary>
	public void PlayHorseSound()
	{
		hitSource.clip = horseClip2;
		hitSource.Play();
	}
	
	public void PlayNeighSound()
	{
		effects2Source.clip = horseClip;
		effects2Source.Play();
	}
	
	private void PlayRandomSound()
	{
		AudioClip clip = goatSounds[Random.Range(0, goatSounds.Length)];
		effectsSource.clip = clip;
		effectsSource.Play();
	}
	
	
	
	public static SoundManager SharedController()
	{
		// Null until some instance has run Awake.
		return sharedInstance;
	}
	
}
