using UnityEngine;

/// <summary>
/// Plays the game's sounds on the object that makes them, at the player's sound volume. The clips are
/// blank placeholders named after the sound.
/// </summary>
public static class AudioManager
{
	public static float musicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.75f);
	public static float sfxVolume = PlayerPrefs.GetFloat("SfxVolume", 1.0f);

	private static float musicFadeStart = -1f;
	private static float musicFadeSeconds;

	/// <summary>
	/// The music's volume now: musicVolume, lowered to zero over a fade once FadeOutMusic was called.
	/// </summary>
	public static float currentMusicVolume
	{
		get
		{
			if(musicFadeStart < 0)
			{
				return musicVolume;
			}
			return musicVolume * Mathf.Clamp01(1 - (Time.realtimeSinceStartup - musicFadeStart) / musicFadeSeconds);
		}
	}

	public static void PlaySFX(string clipName, GameObject source, float volume = 1f, float pitch = 1f, float delay = 0f, bool loop = false)
	{
		AudioSource audioSource = source.GetComponent<AudioSource>();
		if(audioSource == null)
		{
			audioSource = source.AddComponent<AudioSource>();
		}
		audioSource.clip = new AudioClip();
		audioSource.clip.name = clipName;
		audioSource.volume = volume * sfxVolume;
		audioSource.pitch = pitch;
		audioSource.loop = loop;
		audioSource.Play();
		Debug.Log("SFX " + clipName + " on " + source.name + " volume " + audioSource.volume.ToString("0.00") + (delay > 0 ? " after " + delay + " s" : ""));
	}

	public static void FadeOutMusic(float seconds)
	{
		musicFadeStart = Time.realtimeSinceStartup;
		musicFadeSeconds = seconds;
	}
}
