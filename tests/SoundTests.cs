using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    static (string, float) Last() => (AudioSource.History.Last().clip.name, AudioSource.History.Last().volume);

    static GameObject Pooled(SoundManager s)
    {
        GameObject a = SpawnerManager.Instance.Instantiate(s.audioSourcePrefab);
        SpawnerManager.Instance.Destroy(a);
        return a;
    }

    // An effect plays on a pooled source at sound volume x scale, back 1 s after the clip; the event changes later effects
    [Fact]
    public void EffectOnPooledSourceAtVolumeTimesScale()
    {
        PlayerPrefsManager.SetSoundVolume(.5f);
        Load("MainMenu");
        SoundManager s = SoundManager.Instance;
        GameObject a = Pooled(s);
        s.PlaySound(s.soundButton.clip, .8f);
        Assert.Equal(("soundButton", .4f), Last());
        EngineLoop.Run(1.95f);
        Assert.True(a.activeSelf);
        EngineLoop.Run(.1f);
        Assert.False(a.activeSelf);
        GlobalEventsTrigger.OnSoundVolumeChangedTrigger(.25f);
        s.PlaySoundStar();
        Assert.Equal(("soundStarEffect", .25f), Last());
    }

    // A channel replaces its sound; a loop runs once per id until stopped; a delayed loop replays; a scene load clears the loops and re-reads volumes; doors
    [Fact]
    public void ChannelsLoopsAndSceneLoad()
    {
        Load("MainMenu");
        SoundManager s = SoundManager.Instance;
        AudioClip c = s.soundVictory.clip;
        GameObject a = Pooled(s);
        s.PlaySoundEquipWeapon();
        EngineLoop.Run(.6f);
        s.PlaySoundEquipWeapon();
        EngineLoop.Run(.5f);
        Assert.True(a.activeSelf);
        EngineLoop.Run(.6f);
        Assert.False(a.activeSelf);
        s.PlayLoopSound(c, 7, .5f);
        s.PlayLoopSound(c, 7);
        AudioSource src = a.GetComponent<AudioSource>();
        Assert.Equal((true, true, .5f), (src.isPlaying, src.loop, src.volume));
        Assert.Equal(1, AudioSource.History.Count(h => h.clip == c));
        s.StopLoopSound(7);
        Assert.False(a.activeSelf);
        s.PlayLoopSound(c, 7);
        s.PlayLoopSoundWithDelay(3, s.soundGameOver.clip, 2);
        s.PlayLoopSoundWithDelay(3, s.soundGameOver.clip, 2);
        EngineLoop.Run(4.1f);
        s.StopLoopSoundWithDelay(3);
        EngineLoop.Run(5);
        Assert.Equal((3, 2), (AudioSource.History.Count(h => h.clip == s.soundGameOver.clip), AudioSource.History.Count(h => h.clip == c)));
        PlayerPrefsManager.SetSoundVolume(.5f);
        LoadingController.instance.LoadingWithoutClose("MainMenu");
        Assert.Equal(("soundCloseDoor", 1f), Last());
        EngineLoop.Step();
        LoadingController.instance.Closed();
        Assert.Equal(("soundOpenDoor", .5f), Last());
        s.PlayLoopSound(c, 7);
        Assert.Equal(3, AudioSource.History.Count(h => h.clip == c));
    }

    // Music loops at music volume x scale, pauses, resumes, follows the event, stops; splash, then the shield 2.5 s later at its own scale
    [Fact]
    public void MusicAndSplash()
    {
        PlayerPrefsManager.SetMusicVolume(.5f);
        Load("MainMenu");
        SoundManager s = SoundManager.Instance;
        AudioSource m = s.musicSource;
        s.PlayMusic(s.menuMusic.clip, .5f, true);
        Assert.Equal(("menuMusic", .25f, true), (m.clip.name, m.volume, m.loop));
        EngineLoop.Run(2);
        Assert.True(m.isPlaying);
        s.PauseMusic();
        Assert.False(m.isPlaying);
        s.ResumeMusic();
        Assert.True(m.isPlaying);
        GlobalEventsTrigger.OnMusicVolumeChangedTrigger(.2f);
        Assert.Equal(.2f, m.volume);
        s.StopMusic();
        Assert.False(m.isPlaying);
        s.splashShieldFallen.volumeScale = .5f;
        s.PlaySoundSplash();
        Assert.Equal(("splashMusic", 1f), Last());
        EngineLoop.Run(2.45f);
        Assert.Equal("splashMusic", Last().Item1);
        EngineLoop.Run(.1f);
        Assert.Equal(("splashShieldFallen", .5f), Last());
    }
}
