/*
 * Central audio player. One-shot effects spawn short-lived audio source objects from a prefab.
 * Channels keep at most one live source per numeric id, so repeated sounds on a channel replace
 * each other. Looping sounds are keyed by id, and music plays on a separate source. Sound volume
 * is cached from player prefs and refreshed through volume-change events, and the id tables and
 * that cache are reset and reloaded on every scene load. Most named Play methods just pass a
 * configured clip and its volume scale to PlaySound, PlayChannelSound or PlayRandomSound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundObject
{
    public AudioSource audioSource;
    public IEnumerator playCoroutine;
}

[System.Serializable]
public class AudioClipExtend
{
    public AudioClip clip;
    /// <summary>
    /// Multiplied with the current sound or music volume when the clip is played.
    /// </summary>
    public float volumeScale = 1.0f;
}

public class SoundManager : SingletonBehaviour<SoundManager>
{
    [Header("SoundManager")]
    public GameObject audioSourcePrefab;
    public AudioSource musicSource;
    public AudioSource mainAudioSource;

    [Header("Zombie sounds")]
    public AudioClipExtend[] soundZombieHits;
    public AudioClipExtend[] soundZombieDeads;

    [Header("GamePlay Sounds")]
    public AudioClipExtend[] soundWarnings;
    public AudioClipExtend soundGameOver;
    public AudioClipExtend soundVictory;
    public AudioClipExtend soundStarEffect;
    public AudioClipExtend[] soundPlayerHurts;
    public AudioClipExtend soundMissileSupportStart;

    [Header("UI Sounds")]
    public AudioClipExtend soundButton;
    public AudioClipExtend soundEquipWeapon;
    public AudioClipExtend soundBuySuccess;
    public AudioClipExtend soundUpgradeSuccess;

    [Header("Sound Loading")]
    public AudioClipExtend soundOpenDoor;
    public AudioClipExtend soundCloseDoor;

    [Header("Music")]
    public AudioClipExtend menuMusic;
    public AudioClipExtend gamePlayMusic;
    public AudioClipExtend splashMusic;
    public AudioClipExtend splashShieldFallen;


    private float volumeSound;
    private float volumeMusic;

    /// <summary>
    /// Maps a channel id to its live source and the coroutine that will destroy it after the clip
    /// ends.
    /// </summary>
    Dictionary<int, SoundObject> channelSoundGroupIds = new Dictionary<int, SoundObject>();
    /// <summary>
    /// Maps a loop id to its looping source, so one id can run only one loop at a time.
    /// </summary>
    Dictionary<int, AudioSource> loopSoundGroupIds = new Dictionary<int, AudioSource>();
    /// <summary>
    /// Maps a delayed-loop id to the coroutine currently waiting for the next repetition. The entry
    /// is replaced on each repetition.
    /// </summary>
    Dictionary<int, IEnumerator> loopSoundDelayGroupIds = new Dictionary<int, IEnumerator>();

    private void Awake()
    {
        base.Awake();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void InitSounds()
    {
        volumeMusic = PlayerPrefsManager.GetMusicVolume();
        volumeSound = PlayerPrefsManager.GetSoundVolume();

        EventManager.Instance.AddListener<OnSoundVolumeChange>(OnSoundVolumeChange);
        EventManager.Instance.AddListener<OnMusicVolumeChange>(OnMusicVolumeChange);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SceneManager.sceneLoaded -= OnSceneLoaded;
        EventManager.Instance.RemoveListener<OnSoundVolumeChange>(OnSoundVolumeChange);
        EventManager.Instance.RemoveListener<OnMusicVolumeChange>(OnMusicVolumeChange);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Clears the id tables on each scene load, so no id has an entry when the new scene
        // starts.
        channelSoundGroupIds.Clear();
        loopSoundGroupIds.Clear();
        loopSoundDelayGroupIds.Clear();
        InitSounds();
    }

    #region Play sounds
    public void PlaySound(AudioClip clip, float volumeScale = 1f)
    {
        if (clip == null)
        {
            Debug.LogError("Sound clip is null!");
            return;
        }

        // Captures volumeSound now, so a later volume change does not affect a sound already
        // playing.
        StartCoroutine(IEPlaySound(clip, volumeSound, volumeScale));
    }

    IEnumerator IEPlaySound(AudioClip clip, float volume = 1.0f, float volumeScale = 1.0f)
    {
        GameObject audioSourceObj = SpawnerManager.Instance.Instantiate(audioSourcePrefab);
        AudioSource audioSource = audioSourceObj.GetComponent<AudioSource>();
        // Clearing the clip leaves only the one-shot playing on this source.
        audioSource.clip = null;
        audioSource.volume = volume;
        // PlayOneShot's scale multiplies the source volume. Example: sound volume 0.5 and scale
        // 0.8 play at 0.4.
        audioSource.PlayOneShot(clip, volumeScale);
        // The object lives one second past the clip length before going back to the spawner.
        yield return new WaitForSeconds(clip.length + 1);
        SpawnerManager.Instance.Destroy(audioSourceObj);
    }

    public void PlayChannelSound(int channelId, AudioClip clip, float volumeScale = 1f)
    {
        if (!channelSoundGroupIds.ContainsKey(channelId))
        {
            CreateOneChannelAudioSource(channelId);
        }

        SoundObject so = GetSoundObject(channelId);
        IEnumerator coroutine = so.playCoroutine;

        // Stopping the previous coroutine cancels its pending destroy, so the shared source
        // survives. Example: a 1 s clip played at 0 s and again at 0.5 s on the same channel
        // reuses one source, which is destroyed at 1.5 s.
        if (coroutine != null)
            StopCoroutine(coroutine);

        coroutine = IEPlayChannelSound(channelId, so.audioSource, clip, volumeScale);
        StartCoroutine(coroutine);

        so.playCoroutine = coroutine;
        channelSoundGroupIds[channelId] = so;
    }

    SoundObject GetSoundObject(int channelId)
    {
        SoundObject soundObject = null;
        // Returns null when the channel has no entry.
        channelSoundGroupIds.TryGetValue(channelId, out soundObject);
        return soundObject;
    }

    AudioSource CreateOneChannelAudioSource(int channelId)
    {
        GameObject audioSourceObj = SpawnerManager.Instance.Instantiate(audioSourcePrefab);
        AudioSource audioSource = audioSourceObj.GetComponent<AudioSource>();
        SoundObject so = new SoundObject()
        {
            audioSource = audioSource,
            playCoroutine = null
        };

        // Dictionary.Add throws on an existing key, so this method is called only after the
        // ContainsKey check has failed.
        channelSoundGroupIds.Add(channelId, so);
        return audioSource;
    }

    IEnumerator IEPlayChannelSound(int channelId, AudioSource audioSource, AudioClip clip, float volumeScale)
    {
        audioSource.clip = null;
        audioSource.volume = volumeSound;
        // Stopping before PlayOneShot makes the new clip on this channel cut off the previous one
        // instead of overlapping it.
        audioSource.Stop();
        audioSource.PlayOneShot(clip, volumeScale);
        yield return new WaitForSeconds(clip.length);
        if (audioSource != null)
        {
            SpawnerManager.Instance.Destroy(audioSource.gameObject);
        }
        // Removing the entry makes the next call on this channel create a fresh source.
        channelSoundGroupIds.Remove(channelId);
    }

    /// <summary>
    /// Builds a SoundObject around a newly spawned source without registering it in any table.
    /// </summary>
    SoundObject GetEmptySoundObject()
    {
        GameObject audioSourceObj = SpawnerManager.Instance.Instantiate(audioSourcePrefab);
        AudioSource audioSource = audioSourceObj.GetComponent<AudioSource>();
        SoundObject so = new SoundObject()
        {
            audioSource = audioSource,
            playCoroutine = null
        };
        return so;
    }

    public void PlayLoopSound(AudioClip clip, int id, float volumeScale = 1f)
    {
        // A second call with an id that is already looping is ignored, even if the clip is
        // different.
        if (loopSoundGroupIds.ContainsKey(id)) return;
        GameObject audioSourceObj = SpawnerManager.Instance.Instantiate(audioSourcePrefab);
        AudioSource audioSource = audioSourceObj.GetComponent<AudioSource>();
        // The volume is fixed when the loop starts. Later sound volume events update only the
        // cached field, not this source.
        audioSource.volume = volumeSound * volumeScale;
        audioSource.loop = true;
        audioSource.clip = clip;
        audioSource.Play();
        loopSoundGroupIds.Add(id, audioSource);
    }

    public void StopLoopSound(int id)
    {
        if (!loopSoundGroupIds.ContainsKey(id)) return;
        StartCoroutine(IEStopLoopSound(id));
    }

    IEnumerator IEStopLoopSound(int id)
    {
        // Destroys the source and drops the id in the same frame. The yield only ends the
        // coroutine.
        AudioSource audioSource = loopSoundGroupIds[id];
        if (audioSource != null)
        {
            audioSource.loop = false;
            SpawnerManager.Instance.Destroy(audioSource.gameObject);
        }

        loopSoundGroupIds.Remove(id);
        yield return null;
    }

    public void PlayLoopSoundWithDelay(int id, AudioClip clip, float delay, float volumeScale = 1f)
    {
        // Ignored while the id is already repeating.
        if (loopSoundDelayGroupIds.ContainsKey(id)) return;

        IEnumerator coroutine = IEPlayLoopSoundWithDelay(id, clip, delay, volumeScale);
        loopSoundDelayGroupIds.Add(id, coroutine);
        StartCoroutine(coroutine);
    }

    IEnumerator IEPlayLoopSoundWithDelay(int id, AudioClip clip, float delay, float volumeScale = 1f)
    {
        // Plays once, waits the delay, then starts a fresh copy of itself and stores it under the
        // id, so StopLoopSoundWithDelay can stop the copy currently waiting. Example: with a delay
        // of 3, plays start at 0, 3 and 6 seconds regardless of clip length, so clips longer than
        // the delay overlap.
        PlaySound(clip, volumeScale);

        yield return new WaitForSeconds(delay);

        loopSoundDelayGroupIds[id] = IEPlayLoopSoundWithDelay(id, clip, delay, volumeScale);
        StartCoroutine(loopSoundDelayGroupIds[id]);
    }

    public void StopLoopSoundWithDelay(int id)
    {
        if (!loopSoundDelayGroupIds.ContainsKey(id)) return;

        if (loopSoundDelayGroupIds[id] != null)
            StopCoroutine(loopSoundDelayGroupIds[id]);

        loopSoundDelayGroupIds.Remove(id);
    }

    public void PlayMusic(AudioClip clip, float volumeScale = 1.0f, bool loop = false)
    {
        if (clip == null)
        {
            Debug.LogError("Audio clip is null!");
            return;
        }

        if (musicSource == null)
        {
            Debug.LogError("Music Source is null!");
            return;
        }

        musicSource.clip = clip;
        // Reads the music volume from prefs directly rather than from the cached volumeMusic.
        musicSource.volume = PlayerPrefsManager.GetMusicVolume() * volumeScale;
        musicSource.loop = loop;
        musicSource.Play();
    }

    public void PlayMenuMusic()
    {
        if (menuMusic == null) return;
        PlayMusic(menuMusic.clip, menuMusic.volumeScale, true);
    }

    public void PlayInGameMusic()
    {
        if (gamePlayMusic == null) return;
        PlayMusic(gamePlayMusic.clip, gamePlayMusic.volumeScale, true);
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void PauseMusic()
    {
        musicSource.Pause();
    }

    public void ResumeMusic()
    {
        musicSource.Play();
    }

    private void OnSoundVolumeChange(OnSoundVolumeChange parameters)
    {
        volumeSound = parameters.currentVolume;
    }

    private void OnMusicVolumeChange(OnMusicVolumeChange parameters)
    {
        volumeMusic = parameters.currentVolume;
        if (musicSource != null)
        {
            // Sets the raw new volume on the music source.
            musicSource.volume = parameters.currentVolume;
        }
    }
    #endregion

    #region Zombie sounds
    public void PlaySoundZombieHit()
    {
        PlayRandomSound(SoundChannel.ZombieHit, soundZombieHits);
    }

    public void PlaySoundZombieDead()
    {
        PlayRandomSound(SoundChannel.ZombieDead, soundZombieDeads);
    }
    #endregion

    #region GamePlay sounds
    public void PlaySoundWarning()
    {
        PlayRandomSound(SoundChannel.Warning, soundWarnings);
    }

    private void PlayRandomSound(SoundChannel channel, AudioClipExtend[] audioClips)
    {
        // Integer Random.Range excludes the maximum, so the index runs from 0 to Length - 1.
        int randomIndex = Random.Range(0, audioClips.Length);
        AudioClip clip = audioClips[randomIndex].clip;
        float volumeScale = audioClips[randomIndex].volumeScale;
        PlayChannelSound((int)channel, clip, volumeScale);
    }

    public void PlaySoundGameOver()
    {
        PlaySound(soundGameOver.clip, soundGameOver.volumeScale);
    }

    public void PlaySoundVictory()
    {
        PlaySound(soundVictory.clip, soundVictory.volumeScale);
    }

    public void PlaySoundStar()
    {
        PlaySound(soundStarEffect.clip, soundStarEffect.volumeScale);
    }

    public void PlaySoundButton()
    {
        PlaySound(soundButton.clip, soundButton.volumeScale);
    }

    public void PlaySoundEquipWeapon()
    {
        PlayChannelSound((int)SoundChannel.UI, soundEquipWeapon.clip, soundEquipWeapon.volumeScale);
    }

    public void PlaySoundBuySuccess()
    {
        PlaySound(soundBuySuccess.clip, soundBuySuccess.volumeScale);
    }

    public void PlaySoundUpgradeSuccess()
    {
        PlaySound(soundUpgradeSuccess.clip, soundUpgradeSuccess.volumeScale);
    }

    public void PlaySoundLoadingOpenDoor()
    {
        PlaySound(soundOpenDoor.clip, soundOpenDoor.volumeScale);
    }

    public void PlaySoundLoadingCloseDoor()
    {
        PlaySound(soundCloseDoor.clip, soundCloseDoor.volumeScale);
    }

    public void PlaySoundPlayerHurt()
    {
        PlayRandomSound(SoundChannel.PlayerHurt, soundPlayerHurts);
    }

    public void PlaySoundMissileSupportStart()
    {
        PlaySound(soundMissileSupportStart.clip, soundMissileSupportStart.volumeScale);
    }

    public void PlaySoundSplash()
    {
        PlaySound(splashMusic.clip, splashMusic.volumeScale);
        StartCoroutine(PlaySplashShieldSound());
    }

    IEnumerator PlaySplashShieldSound()
    {
        // A realtime wait is not slowed by Time.timeScale, so the shield sound still plays 2.5 s
        // later even when gameplay time is scaled down.
        yield return new WaitForSecondsRealtime(2.5f);
        PlaySound(splashShieldFallen.clip, splashShieldFallen.volumeScale);
    }


    #endregion
}
