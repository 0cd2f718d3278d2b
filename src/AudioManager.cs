/*
 * Owns every audio source the game uses: two music sources that take turns during crossfades, a
 * fixed pool of effect sources, and one source kept for grouping bonus sounds. All of them are
 * created as children in Awake and kept across scene loads. Music requests go through
 * PlayMusicTrack, which puts the clip on a source and starts a crossfade coroutine. Update then
 * moves through a music sequence whenever the current source finishes. Effects are handed out from
 * the pool under an increasing instance ID, which callers pass back to pause, resume, stop,
 * repitch or change the volume of that sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// The pool never grows after Awake; when every slot is busy or paused, PlaySound returns -1.
	/// </summary>
	const int initialSfxCount = 10;

	AudioListener listener;

	AudioSource[] musicSources;
	float musicVolume = 1f;
	/// <summary>
	/// With two sources the pair alternates: if currentMusicSource is 1, nextMusicSource is (1+1)%2
	/// = 0.
	/// </summary>
	int currentMusicSource;
	int nextMusicSource;
	/// <summary>
	/// musicSequenceIndex is -1 while an intro plays, so the first increment in Update lands on
	/// clip 0.
	/// </summary>
	AudioClip[] musicSequence;
	int musicSequenceIndex;
	bool loopMusicSequence;
	/// <summary>
	/// PlayMusicSequence ignores a request with this same name, and StopMusic clears it so the same
	/// sequence can be started again.
	/// </summary>
	string musicSequenceName = string.Empty;
	enum MusicPlayState
	{
		STOPPED = 0,
		PAUSED,
		PLAYING,
		/// <summary>
		/// Kept apart from PLAYING so that the end of the intro moves the state to PLAYING without
		/// skipping clip 0.
		/// </summary>
		PLAYING_INTRO
	}
	MusicPlayState musicPlayState;
	/// <summary>
	/// Counts the crossfades started; one that is no longer the latest stops at its next frame, so its
	/// final pass cannot stop the music a later one started.
	/// </summary>
	int crossfadeCount;
	SoundInstance[] sfxInstances;
	/// <summary>
	/// Static and never reset, so every sound gets a new ID and an old ID no longer matches a slot
	/// that has since been reused.
	/// </summary>
	static int sfxInstanceCounter = 0;

	AudioSource groupBonusSource;
	/// <summary>
	/// While this is true, Update does not advance the sequence, even if the current source reports
	/// that it is not playing.
	/// </summary>
	bool applicationPaused = false;

	void Awake()
	{
		listener = gameObject.AddComponent<AudioListener>();
		listener.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;

		sfxInstances = new SoundInstance[initialSfxCount];
		for (int i = 0; i < sfxInstances.Length; i++)
		{
			GameObject go = new GameObject("SFX_Source");
			go.transform.parent = transform;
			sfxInstances[i] = new SoundInstance();
			sfxInstances[i].audioSource = go.AddComponent<AudioSource>();
		}

		GameObject groupSfxGo = new GameObject("GroupSFX_Source");
		groupSfxGo.transform.parent = transform;
		groupBonusSource = groupSfxGo.AddComponent<AudioSource>();

		// Two sources let one fade out while the other fades in.
		musicSources = new AudioSource[2] { null, null };
		for (int i = 0; i < musicSources.Length; i++)
		{
			GameObject go = new GameObject("Music_Source");
			go.transform.parent = transform;
			musicSources[i] = go.AddComponent<AudioSource>();
		}
		currentMusicSource = 0;
		nextMusicSource = 0;

		musicPlayState = MusicPlayState.STOPPED;

		// Because the object survives scene loads, OnLevelWasLoaded resets its sources instead of
		// recreating them.
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		// The stored audio flag means enabled, so it is inverted for Mute.
		Mute(!Managers.Profile.Settings_GetAudio());
	}

	void OnDisable()
	{
		if (groupBonusSource != null)
		{
			groupBonusSource.Stop();
			groupBonusSource.clip = null;
		}

		for (int i = 0; i < sfxInstances.Length; i++)
		{
			if (sfxInstances[i].audioSource != null)
			{
				sfxInstances[i].audioSource.Stop();
				sfxInstances[i].audioSource.clip = null;
			}
			sfxInstances[i].userCount = 0;
		}
	}

	/// <summary>
	/// Resets pitch and volume on both music sources and stops every effect. It leaves the music
	/// clips and play state alone, so music keeps running across the load.
	/// </summary>
	void OnLevelWasLoaded()
	{
		for (int i = 0; i < musicSources.Length; i++)
		{
			musicSources[i].pitch = 1f;
			musicSources[i].volume = 1f;
		}
		musicVolume = 1f;

		for (int i = 0; i < sfxInstances.Length; i++)
		{
			sfxInstances[i].audioSource.Stop();
			sfxInstances[i].userCount = 0;
			sfxInstances[i].isPaused = false;
		}

		groupBonusSource.Stop();
	}

	void OnApplicationPause(bool paused)
	{
		applicationPaused = paused;
	}

	void Update()
	{
		// if the current music track is done and it's not paused or stopped, move onto the next track.
		if (musicSources[currentMusicSource].timeSamples == 0 || !musicSources[currentMusicSource].isPlaying)
		{
			if (!applicationPaused && musicPlayState != MusicPlayState.STOPPED && musicPlayState != MusicPlayState.PAUSED)
			{
				if (musicSequence != null)
				{
					if (musicPlayState == MusicPlayState.PLAYING_INTRO)
					{
						// Falling through to the PLAYING branch in the same pass moves the index
						// from -1 to 0.
						musicPlayState = MusicPlayState.PLAYING;
					}
					if (musicPlayState == MusicPlayState.PLAYING)
					{
						musicSequenceIndex++;
						if (musicSequenceIndex >= musicSequence.Length)
						{
							// Example with 3 clips: index 2 becomes 3, then wraps to 0 when
							// looping; otherwise the state becomes STOPPED and the check below
							// skips playback.
							if (loopMusicSequence)
							{
								musicSequenceIndex = 0;
							}
							else
							{
								musicPlayState = MusicPlayState.STOPPED;
							}
						}
						if (musicPlayState == MusicPlayState.PLAYING)
						{
							// no crossfade since there is no 'duration' between 2 tracks ayways
							PlayMusicTrack(musicSequence[musicSequenceIndex], false, 0f);
						}
					}
				}
				else
				{
					// A playing state with no sequence ends here, so later frames skip this
					// branch.
					musicPlayState = MusicPlayState.STOPPED;
				}
			}
		}
	}

	public void Mute(bool pMute)
	{
		// One argument sets both flags. Effects are silenced through volume 0, while music uses
		// the mute flag, so the music volume the crossfades depend on is kept.
		Settings.Audio.sfxEnabled = !pMute;
		Managers.Audio.SetSfxVolume(Settings.Audio.sfxEnabled ? Settings.Audio.sfxVolume : 0f);

		Settings.Audio.musicEnabled = !pMute;
		Managers.Audio.MuteMusicSources(!Settings.Audio.musicEnabled);

		// store result in profile
		Managers.Profile.Settings_SetAudio(Settings.Audio.sfxEnabled);
	}

	// Common Music Functions
	public void SetMusicVolume(float volume)
	{
		// This is also the level that the crossfade coroutine fades the target source up to.
		musicVolume = volume;
		for (int i = 0; i < musicSources.Length; i++)
		{
			musicSources[i].volume = musicVolume;
		}
	}

	public void MuteMusicSources(bool mute)
	{
		for (int i = 0; i < musicSources.Length; i++)
		{
			musicSources[i].mute = mute;
		}
	}

	public void PlayMusic(AudioClip musicClip)
	{
		PlayMusic(musicClip, true, 0f);
	}

	public void PlayMusic(AudioClip musicClip, bool loop)
	{
		PlayMusic(musicClip, loop, 0f);
	}

	public void PlayMusic(AudioClip musicClip, bool loop, float crossfadeTime)
	{
		PlayMusicTrack(musicClip, loop, crossfadeTime);
	}

	public void PlayMusicSequence(string sequenceName, AudioClip introClip, AudioClip[] musicClips, bool loopMusicClips, float crossfadeTime, bool randomTime)
	{
		// A repeated call with the current name leaves the music as it is.
		if (musicSequenceName != sequenceName)
		{
			musicSequenceName = sequenceName;
			musicSequence = musicClips;
			loopMusicSequence = loopMusicClips;

			if (introClip != null)
			{
				musicPlayState = MusicPlayState.PLAYING_INTRO;
				PlayMusicTrack(introClip, false, crossfadeTime);
				// Set after the intro starts, so that Update's increment reaches clip 0 when the
				// intro ends.
				musicSequenceIndex = -1;
			}
			else
			{
				// no intro so start at the begining of the sequence
				musicSequenceIndex = 0;
				if (randomTime)
				{
					// Random.Range with ints excludes the upper bound: with 4 clips the start is 0
					// to 3.
					musicSequenceIndex = Random.Range(0, musicClips.Length);
				}
				AudioClip clip = musicClips[musicSequenceIndex];
				PlayMusicTrack(clip, false, crossfadeTime);
				musicPlayState = MusicPlayState.PLAYING;
			}
			// find a different location in the track for the opening music

			if (randomTime == true)
			{
				// This also runs on an intro, since currentMusicSource is whichever source
				// PlayMusicTrack just chose. The result is between 1 and samples-1, so it is never
				// the 0 that Update treats as finished.
				int tracktime = Random.Range(1, musicSources[currentMusicSource].clip.samples);
				musicSources[currentMusicSource].timeSamples = tracktime;
			}
		}
	}


	public void StopMusic(float fadeOutTime)
	{
		musicSequenceName = string.Empty;
		musicSequence = null;
		// An index of -1 matches no source, so the coroutine fades every source out, then stops
		// and clears each one.
		StartCoroutine(CrossfadeMusicTracks(-1, fadeOutTime));
		// Set right away so that Update does not advance anything while the fade runs.
		musicPlayState = MusicPlayState.STOPPED;
	}

	void PlayMusicTrack(AudioClip musicClip, bool loop, float crossfadeTime)
	{
		// A clip already on a source reuses that source, so the same clip is never faded in and
		// out at once.
		int musicSource = AssignClipToMusicSource(musicClip, loop);
		StartCoroutine(CrossfadeMusicTracks(musicSource, crossfadeTime));

		currentMusicSource = musicSource;
		nextMusicSource = (currentMusicSource + 1) % musicSources.Length;
		// when playing a sequenced track don't set the playhead back to 0 after the crossfade completes
		// this creates click as the track is interupted
		musicSources[currentMusicSource].timeSamples = 1;
	}

	/// <summary>
	/// Fades the target source from 0 up to musicVolume and the others from their starting volume
	/// down to 0 over crossfadeDuration seconds. Example: with a duration of 2 and a timer of 0.5,
	/// the target is at 0.25 of musicVolume and each other source at 0.75 of its start. With a
	/// duration of 0 the loop is skipped and the final pass switches at once.
	/// </summary>
	private IEnumerator CrossfadeMusicTracks(int musicSourceIndex, float crossfadeDuration)
	{
		int crossfade = ++crossfadeCount;
		float crossfadeTimer = 0;
		float[] initialVolumes = new float[musicSources.Length];
		for (int i = 0; i < musicSources.Length; i++)
		{
			initialVolumes[i] = musicSources[i].volume;
		}
		if (musicSourceIndex >= 0 && musicSourceIndex < musicSources.Length)
		{
			// Play is called before the first yield, so the source is already playing when
			// StartCoroutine returns.
			musicSources[musicSourceIndex].Play();
		}

		while (crossfadeTimer < crossfadeDuration)
		{
			for (int i = 0; i < musicSources.Length; i++)
			{
				if (i == musicSourceIndex)
				{
					musicSources[i].volume = Mathf.Lerp(0f, musicVolume, crossfadeTimer / crossfadeDuration);
				}
				else
				{
					musicSources[i].volume = Mathf.Lerp(initialVolumes[i], 0f, crossfadeTimer / crossfadeDuration);
				}
			}

			crossfadeTimer += Time.deltaTime;
			yield return null;
			if (crossfade != crossfadeCount)
			{
				yield break;
			}
		}

		for (int i = 0; i < musicSources.Length; i++)
		{
			if (i == musicSourceIndex)
			{
				musicSources[i].volume = musicVolume;
			}
			else
			{
				musicSources[i].volume = 0;
				// A cleared clip is no longer matched by AssignClipToMusicSource, so a faded-out
				// track is loaded fresh the next time.
				musicSources[i].clip = null;
				musicSources[i].Stop();
			}
		}
	}


	/// <summary>
	/// Matches on clip reference first. Otherwise it overwrites nextMusicSource, the source that is
	/// not currently heard.
	/// </summary>
	int AssignClipToMusicSource(AudioClip musicClip, bool loop)
	{
		// check if the music clip is already assigned to a music source and return that
		for (int i = 0; i < musicSources.Length; i++)
		{
			if (musicSources[i].clip == musicClip)
			{
				musicSources[i].loop = loop;
				return i;
			}
		}

		// the target music track is not assigned to a music source, use nextMusicSource and return it
		musicSources[nextMusicSource].clip = musicClip;
		musicSources[nextMusicSource].loop = loop;
		return nextMusicSource;
	}

	// Common SFX Functions
	public void SetSfxVolume(float newSfxVolume)
	{
		for (int i = 0; i < sfxInstances.Length; i++)
		{
			sfxInstances[i].audioSource.volume = newSfxVolume;
		}
		groupBonusSource.volume = newSfxVolume;
	}

	public void SetSfxVolume(int instanceID, float newSfxVolume)
	{
		// -1 is what PlaySound returns on failure, so it is ignored here and in the other
		// per-instance calls.
		if (instanceID == -1)
		{
			return;
		}

		for (int i = 0; i < sfxInstances.Length; i++)
		{
			if (sfxInstances[i].instanceID == instanceID && sfxInstances[i].audioSource != null)
			{
				sfxInstances[i].audioSource.volume = newSfxVolume;
				break;
			}
		}
	}

	public void PlaySoundDelay(AudioClip soundClip, float delay)
	{
		StartCoroutine(DoPlaySoundDelay(soundClip, delay));
	}

	public int PlaySound(AudioClip soundClip)
	{
		return PlaySound(soundClip, false, false);
	}

	public int PlaySound(AudioClip soundClip, bool shareInstance)
	{
		return PlaySound(soundClip, shareInstance, false);
	}

	/// <summary>
	/// With shareInstance, a slot already playing the same clip is reused: its userCount goes up
	/// and its existing ID is returned. Otherwise the last idle, unpaused slot is taken; for
	/// example, if slots 2 and 5 are free, slot 5 is used.
	/// </summary>
	public int PlaySound(AudioClip soundClip, bool shareInstance, bool loop)
	{
		// disabled
		if (!Settings.Audio.sfxEnabled)
		{
			return -1;
		}

		// bad sfx pointer.
		if (soundClip == null)
		{
			return -1;
		}

		// Shared instances
		SoundInstance soundInstance = null;
		for (int i = 0; i < sfxInstances.Length; i++)
		{
			// share
			if (shareInstance && sfxInstances[i].audioSource.clip == soundClip && sfxInstances[i].audioSource.isPlaying)
			{
				sfxInstances[i].userCount++;
				return sfxInstances[i].instanceID;
			}

			// free instance
			if (!sfxInstances[i].audioSource.isPlaying && !sfxInstances[i].isPaused)
			{
				soundInstance = sfxInstances[i];
			}
		}

		// No available sound instance found
		if (soundInstance == null)
		{
			return -1;
		}

		// play sound
		soundInstance.instanceID = sfxInstanceCounter;
		sfxInstanceCounter++;
		soundInstance.userCount = 1;
		soundInstance.audioSource.clip = soundClip;
		soundInstance.audioSource.loop = loop;
		// Pitch and volume are reset, the volume to the effects volume, so that settings from the
		// slot's previous sound do not carry over.
		soundInstance.audioSource.pitch = 1;
		soundInstance.audioSource.volume = Settings.Audio.sfxVolume;
		soundInstance.audioSource.Play();

		return soundInstance.instanceID;
	}

	public void PauseSound(int instanceID)
	{
		if (instanceID == -1)
		{
			return;
		}

		for (int i = 0; i < sfxInstances.Length; i++)
		{
			if (sfxInstances[i].instanceID == instanceID)
			{
				sfxInstances[i].isPaused = true;
				sfxInstances[i].audioSource.Pause();
			}
		}
	}

	public void ResumeSound(int instanceID)
	{
		if (instanceID == -1)
		{
			return;
		}

		for (int i = 0; i < sfxInstances.Length; i++)
		{
			if (sfxInstances[i].instanceID == instanceID)
			{
				sfxInstances[i].isPaused = false;
				sfxInstances[i].audioSource.Play();
			}
		}
	}

	/// <summary>
	/// Shared slots stop only when their last user stops: with two sharers, the first call leaves
	/// userCount at 1 and the sound playing, and the second call stops it.
	/// </summary>
	public void StopSound(int instanceID)
	{
		if (instanceID == -1)
		{
			return;
		}

		for (int i = 0; i < sfxInstances.Length; i++)
		{
			if (sfxInstances[i].instanceID == instanceID && sfxInstances[i].audioSource != null)
			{
				sfxInstances[i].userCount--;
				if (sfxInstances[i].userCount == 0)
				{
					sfxInstances[i].isPaused = false;
					sfxInstances[i].audioSource.Stop();
				}
			}
		}
	}

	public void SetSoundPitch(int instanceID, float pitch)
	{
		if (instanceID == -1)
		{
			return;
		}

		for (int i = 0; i < sfxInstances.Length; i++)
		{
			if (sfxInstances[i].instanceID == instanceID && sfxInstances[i].audioSource != null)
			{
				sfxInstances[i].audioSource.pitch = pitch;
				break;
			}
		}
	}

	int GetNumPlayingInstances(AudioClip clip)
	{
		int instances = 0;
		for (int i = 0; i < sfxInstances.Length; i++)
		{
			if (sfxInstances[i].audioSource.clip == clip && sfxInstances[i].audioSource.isPlaying)
			{
				instances++;
			}
		}
		return instances;
	}

	/// <summary>
	/// No ID comes back from a delayed sound, so it can't be paused or stopped afterwards.
	/// </summary>
	private IEnumerator DoPlaySoundDelay(AudioClip soundClip, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlaySound(soundClip);
	}

	public void PlayGroupingBonusSound(AudioClip sound, float delay)
	{
		// The setting is checked when the sound is scheduled, not when the delay ends.
		if (!Settings.Audio.sfxEnabled)
		{
			return;
		}
		StartCoroutine(DoPlayGroupingBonusSound(sound, delay));
	}

	IEnumerator DoPlayGroupingBonusSound(AudioClip sound, float delay)
	{
		yield return new WaitForSeconds(delay);
		// If the bonus source is still busy after the delay, the new sound is dropped rather than
		// queued.
		if (!groupBonusSource.isPlaying)
		{
			groupBonusSource.clip = sound;
			groupBonusSource.Play();
		}
	}
}
