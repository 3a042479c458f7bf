using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds from a pool of AudioSources on its own object: one for the music and
/// as many as needed for sound effects. The mute settings are read from DataManager ("MuteSfx",
/// "MuteMusic"), where UIOptionsController saves them, at the start and on each scene load.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	public bool muteSfx;
	public bool muteMusic;
	public float musicVolume = 1f;
	public float musicFadeTime = 1f;

	private AudioSource musicSource;
	private List<AudioSource> sfxSources = new List<AudioSource>();

	void Awake()
	{
		OnLevelWasLoaded(0);
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
	}

	// Read again on each scene load: the manager outlives scenes, and a reset rewrites the save
	// before it loads the splash.
	void OnLevelWasLoaded(int level)
	{
		muteSfx = Singleton<DataManager>.Instance.GetData("MuteSfx", false);
		muteMusic = Singleton<DataManager>.Instance.GetData("MuteMusic", false);
	}

	#region sfx
	/// <summary>
	/// Plays clip on a free source of the pool (a new one when all are busy). Nothing plays while
	/// sfx are muted, and then null is returned.
	/// </summary>
	public AudioSource playSfx(AudioClip clip, float volume = 1f, bool loop = false)
	{
		if (muteSfx || clip == null)
			return null;

		AudioSource source = GetFreeSource();
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		source.Play();
		return source;
	}

	public bool SfxIsPlaying(AudioClip clip)
	{
		return getPlayingSfxSource(clip) != null;
	}

	// The source playing clip, or null when none is
	public AudioSource getPlayingSfxSource(AudioClip clip)
	{
		foreach (AudioSource source in sfxSources)
		{
			if (source.isPlaying && source.clip == clip)
				return source;
		}
		return null;
	}

	public bool IsSfxMuted()
	{
		return muteSfx;
	}

	// UIOptionsController reports each sfx toggle; nothing in the game listens to it.
	public void TriggerOnMutedSfx()
	{
	}

	public void TriggerOnUnmutedSfx()
	{
	}

	private AudioSource GetFreeSource()
	{
		foreach (AudioSource source in sfxSources)
		{
			if (!source.isPlaying)
				return source;
		}
		AudioSource newSource = gameObject.AddComponent<AudioSource>();
		sfxSources.Add(newSource);
		return newSource;
	}
	#endregion

	#region music
	/// <summary>
	/// Loads the clip from Resources (path, or the name of a clip at its root) and loops it. The
	/// music already playing keeps on; while music is muted the clip is only kept for resumeMusic.
	/// </summary>
	public void playMusic(string path)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip == null)
			return;
		if (musicSource.isPlaying && musicSource.clip != null && musicSource.clip.name == clip.name)
			return;

		StopAllCoroutines();
		musicSource.Stop();
		musicSource.clip = clip;
		musicSource.volume = musicVolume;
		if (!muteMusic)
			musicSource.Play();
	}

	public void stopMusic()
	{
		StopAllCoroutines();
		musicSource.Stop();
	}

	public void resumeMusic()
	{
		if (musicSource.clip == null || musicSource.isPlaying)
			return;
		musicSource.volume = musicVolume;
		musicSource.Play();
	}

	public void fadeOutMusic()
	{
		StopAllCoroutines();
		StartCoroutine(FadeOutMusic());
	}

	public AudioClip GetCurrentMusic()
	{
		return musicSource.clip;
	}

	private IEnumerator FadeOutMusic()
	{
		float startVolume = musicSource.volume;
		for (float t = 0; t < musicFadeTime; t += Time.deltaTime)
		{
			musicSource.volume = startVolume * (1f - t / musicFadeTime);
			yield return null;
		}
		musicSource.Stop();
		musicSource.volume = musicVolume;
	}
	#endregion
}
