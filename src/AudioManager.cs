/*
 * Singleton that plays music and sound effects: two music sources crossfade when switching between
 * a looping menu track and a shuffled scenario playlist, and one source plays effects looked up by
 * clip name. Awake reads the music and sound flags from PlayerPrefs, and each change writes them
 * back. In scenario mode a coroutine plays a clip, waits for its length, then draws the next from
 * a copy of scenarioMusics without repeating until the copy is empty, skipping the clip that just
 * played. musicVolume carries the chosen track's volume and is 0 while music is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Random = UnityEngine.Random;

public class AudioManager : MonoBehaviour 
{
	public static AudioManager instance;

	public AudioSource audioSource1;
	public AudioSource audioSource2;

	public AudioSource sfxSource;

	public AudioClip menuMusic;

	public List<AudioMusicClip> scenarioMusics;

	public List<AudioClip> audioClips;

    private const string MUSIC_FLAG = "isMusicOn";
    private const string SOUND_FLAG = "isSoundOn";

    [HideInInspector]
	public bool isMusicOn;
	[HideInInspector]
	public bool isSoundOn;

	MusicMode musicMode;

	AudioSource currentAudioSource;

    /// <summary>
    /// Keyed by clip asset name, so PlayOneShotById ids are clip names; two clips with the same
    /// name make Add throw in Awake.
    /// </summary>
    private Dictionary<string, AudioClip> audioClipsDict = new Dictionary<string, AudioClip>();

    List<AudioMusicClip> currentScenarioMusicTracks;

	private float musicVolume = 1f;
	private AudioClip lastPlayedClip;
	private Coroutine currentPlayClipCo;

	private float crossfadeTime = 0.5f;

	public enum MusicMode
	{
		Menu,
		Scenario
	}

	void Awake()
	{
		instance = this;

        foreach(AudioClip ac in audioClips)
        {
            audioClipsDict.Add(ac.name, ac);
        }

		// This must be set before UpdateMusic runs, because UpdateMusic reads this source's clip
		// and volume.
		currentAudioSource = audioSource1;

        isMusicOn = PlayerPrefs.GetInt(MUSIC_FLAG, 1) == 1;
		isSoundOn = PlayerPrefs.GetInt(SOUND_FLAG, 1) == 1;

		UpdateMusic(isMusicOn);
		UpdateSound(isSoundOn);

		// musicMode starts at Menu, its first value, so SwitchMusic(Menu) would return at once;
		// Awake starts the fade-in coroutine directly instead.
		StartCoroutine(UpdateMusicCo(MusicMode.Menu));
	}

	public void SwitchMusic(MusicMode newMusicMode)
	{
		if (musicMode == newMusicMode)
		{
			return;
		}

		StartCoroutine(UpdateMusicCo(newMusicMode));
	}

	private IEnumerator UpdateMusicCo(MusicMode newMusicMode)
	{
		musicMode = newMusicMode;

        if (currentPlayClipCo != null)
        {
            // Stops the scenario chain so its pending clip end does not queue another track after
            // the mode changes.
            StopCoroutine(currentPlayClipCo);
        }

        AudioSource newSource = currentAudioSource == audioSource1 ? audioSource2 : audioSource1;

		float decreaseAmount = 1f;

        // Fades out over crossfadeTime: at 60 fps with 0.5 seconds, about 0.033 is removed per
        // frame, roughly 30 frames.
        while (decreaseAmount > 0)
        {
            currentAudioSource.volume = musicVolume * decreaseAmount;
            decreaseAmount -= Time.deltaTime / crossfadeTime;

            yield return null;
        }

        CancelInvoke();

        currentAudioSource.volume = 0;

		currentAudioSource = newSource;
		musicMode = newMusicMode;

		switch (musicMode)
		{
			case MusicMode.Menu:
				newSource.clip = menuMusic;
				newSource.loop = true;
				break;
			case MusicMode.Scenario:
				newSource.loop = false;
                // PlayNextScenarioMusicClip sets musicVolume to the chosen track's volume, which
                // the fade-in below targets.
                RestartScenarioMusic();
                PlayNextScenarioMusicClip();
                break;
		}

		currentAudioSource.Play();

		float increaseAmount = 0f;

		while (increaseAmount < 1)
		{
			newSource.volume = musicVolume * increaseAmount;
			increaseAmount += Time.deltaTime / crossfadeTime;

			yield return null;
		}

		currentAudioSource.volume = musicVolume;
	}

	private void RestartScenarioMusic()
	{
		currentScenarioMusicTracks = new List<AudioMusicClip>(scenarioMusics);
	}

	private void PlayNextScenarioMusicClip()
	{
		// Once every track has been played, the pool is refilled from scenarioMusics.
		if (currentScenarioMusicTracks.Count == 0)
		{
			RestartScenarioMusic();
		}

		AudioClip newClip = null;

		int breakCount = 0;
        int trackIndex = 0;

        // Up to 50 random draws avoid a null clip or the last clip played; if the only track left
        // is the last clip, it plays again after 50 tries.
        while ((newClip == null || newClip == lastPlayedClip) && breakCount < 50)
		{
            trackIndex = Random.Range(0, currentScenarioMusicTracks.Count);
			newClip = currentScenarioMusicTracks[trackIndex].clip;
			musicVolume = isMusicOn ? currentScenarioMusicTracks[trackIndex].volume : 0;

            breakCount++;
        }

        // Removing the track keeps it from repeating until the pool is refilled.
        currentScenarioMusicTracks.RemoveAt(trackIndex);

        currentPlayClipCo = StartCoroutine(PlayAudioClipCo(newClip));
    }

    private IEnumerator PlayAudioClipCo(AudioClip newClip)
    {
        currentAudioSource.clip = lastPlayedClip = newClip;
        currentAudioSource.Play();

        // The handle stored by PlayNextScenarioMusicClip lets UpdateMusicCo stop this chain before
        // it starts the next clip.
        yield return new WaitForSeconds(newClip.length);

        PlayNextScenarioMusicClip();
    }

    public float PlayOneShotById(string id)
    {
        // The volume is 1 or 0 from isSoundOn, and sfxSource.volume is also 0 while sound is off.
        return PlayOneShotById(id, isSoundOn ? 1 : 0);
    }

    public float PlayOneShotById(string id, float volume)
    {
        if(!audioClipsDict.ContainsKey(id))
        {
            Debug.LogError("SFX not found: " + id);
            return 0;
        }

        AudioClip audioClip = audioClipsDict[id];

        sfxSource.PlayOneShot(audioClip, volume);

        // Returns the clip length so callers can time against it, or 0 when the id is unknown.
        return audioClip.length;
    }

    public void UpdateMusic(bool isOn)
	{
		isMusicOn = isOn;

        // The volume comes from the current clip's scenarioMusics entry, or 1 when the clip is not
        // listed, such as the menu music.
        musicVolume = isMusicOn ? FindMusicVolume(currentAudioSource.clip) : 0;

        currentAudioSource.volume = musicVolume;

		Save();
	}

	public void UpdateSound(bool isOn)
	{
		Debug.Log("UpdateSound - isOn:" + isOn);
		isSoundOn = isOn;
		sfxSource.volume = isSoundOn ? 1 : 0;

		Save();
	}

	public void StartUpdatingSFXVolume()
	{
		// Started by name so StopUpdatingSFXVolume can stop it by the same name.
		StartCoroutine("TestSFX");
	}

	public void StopUpdatingSFXVolume()
	{
		StopCoroutine("TestSFX");
	}

	IEnumerator TestSFX()
	{
		while (true)
		{
            PlayOneShotById("UI_Click");
            yield return new WaitForSeconds(2);
		}
	}

	public void Save()
	{
        PlayerPrefs.SetInt(MUSIC_FLAG, isMusicOn ? 1 : 0);
		PlayerPrefs.SetInt(SOUND_FLAG, isSoundOn ? 1 : 0);
	}

	private float FindMusicVolume(AudioClip clip)
	{
		// The first matching entry wins.
		for (int i = 0; i < scenarioMusics.Count; i++)
		{
			if(scenarioMusics[i].clip == clip)
			{
				return scenarioMusics[i].volume;
			}
		}

		return 1f;
	}
}

[Serializable]
public class AudioMusicClip
{
	public AudioClip clip;
	public float volume;
}
