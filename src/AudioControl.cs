/*
 * Keeps one audio object alive across scene loads that holds the button, car-swap and music
 * sources and plays them. Each source's inspector volume is kept as a base and multiplied by the
 * Options sound or music level, and this is recomputed whenever Options raises a change event.
 * Music fades out over 0.3 s when stopped, and Mute/Unmute pause the whole AudioListener and
 * restore its earlier volume.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class AudioControl : MonoBehaviour
{
	public static AudioControl instance;

	public AudioSource buttonSound;
	public AudioSource magicSound;
	public AudioSource music;

	float savedMusicVolume;
	float savedSoundVolume;

	float musicBaseVolume;
	float buttonBaseVolume;
	float magicBaseVolume;

	/// <summary>
	/// The first instance becomes the singleton and captures base volumes before any scaling; later
	/// copies destroy themselves so only one set of sources plays.
	/// </summary>
	void Awake()
	{
		if(!instance)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			
			buttonBaseVolume = buttonSound.volume;
			magicBaseVolume = magicSound.volume;
			musicBaseVolume = music.volume;
			
			Options.SoundVolumeChanged += RefreshVolume;
			Options.MusicVolumeChanged += RefreshVolume;
			
			RefreshVolume();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		Options.SoundVolumeChanged -= RefreshVolume;
		Options.MusicVolumeChanged -= RefreshVolume;
	}

	void RefreshVolume()
	{
		buttonSound.volume = buttonBaseVolume * Options.SoundVolume;
		magicSound.volume = magicBaseVolume * Options.SoundVolume;
		music.volume = musicBaseVolume * Options.MusicVolume;

	}

	/// <summary>
	/// Any SoundType other than Button or CarSwap plays nothing.
	/// </summary>
	public void Play(SoundType type)
	{
		switch (type) {
		case SoundType.Button:
			buttonSound.Play ();
			break;
		case SoundType.CarSwap:
			magicSound.Play ();
			break;
		}
	}
	public void StartMusic()
	{
        RefreshVolume();
		music.Play();
	}

    public void StopMusic()
    {
        this.StartCoroutine(MusicStopper);
    }
    
    /// <summary>
    /// Fades music linearly over 0.3 s: with 0.15 s left the volume is half of its scaled level,
    /// and the source stops once time reaches zero.
    /// </summary>
    private IEnumerator MusicStopper()
    {
	    float time = 0.3f;
	    while ((time -= Time.deltaTime) > 0)
	    {
		    music.volume = musicBaseVolume * Options.MusicVolume * time / 0.3f;
		    yield return null;
	    }
	    music.Stop();
    }

	public void Mute()
	{
		// The listener volume is saved before being zeroed, so Unmute can put back whatever level
		// was set.
		savedMusicVolume = AudioListener.volume;
		
		AudioListener.pause = true;
		AudioListener.volume = 0;
	}

	public void Unmute()
	{
		AudioListener.pause = false;
		AudioListener.volume = savedMusicVolume;
	}
}
