/*
 * Pauses a running level and checks the pause menu's sound switches, its resume paths, the quit
 * flow and the missile support button. Play loads GamePlay and waits until play starts. Pause
 * presses the pause button and steps one frame so the menu is active before it is returned.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseTests : GameTest
{
    static GamePlayMenu Play()
    {
        Load("GamePlay");
        Assert.True(Until(Finder.Instance.gamePlayerManager.IsPlaying, 10));
        return GamePlayMenu.Instance;
    }

    static PauseMenu Pause()
    {
        GamePlayMenu.Instance.buttonPause.onClick.Invoke();
        EngineLoop.Step();
        return PauseMenu.Instance;
    }

    // Speed toggle, pause, switches showing and setting the volumes, resume by button and back key
    [Fact]
    public void PauseSwitchesResumeAndSpeed()
    {
        // A switch reads on when its sound is muted. With sound volume 0 the sound switch starts
        // on, while the music switch starts off.
        PlayerPrefsManager.SetSoundVolume(0);
        Button speed = Play().buttonSpeedUp;
        AudioSource music = SoundManager.Instance.musicSource;
        speed.onClick.Invoke();
        // The speed button toggles the time scale between 3 and 1.
        Assert.Equal(3, Time.timeScale);
        speed.onClick.Invoke();
        Assert.Equal(1, Time.timeScale);
        PauseMenu p = Pause();
        Assert.Equal((true, 0f, false, false), (Shown(p), Time.timeScale, EasyTouch.instance.enabled, music.isPlaying));
        Assert.Equal((false, true), (p.musicSwitch.isOn, p.soundSwitch.isOn));
        // Turning the music switch on mutes the music, both in the prefs and on the source.
        p.musicSwitch.isOn = true;
        Assert.Equal((0f, 0f), (PlayerPrefsManager.GetMusicVolume(), music.volume));
        p.musicSwitch.isOn = false;
        p.soundSwitch.isOn = false;
        // Turning both switches off restores music and sound to volume 1.
        Assert.Equal((1f, 1f, 1f), (PlayerPrefsManager.GetMusicVolume(), music.volume, PlayerPrefsManager.GetSoundVolume()));
        p.buttonResume.onClick.Invoke();
        Assert.Equal((false, 1f, true, true), (Shown(p), Time.timeScale, EasyTouch.instance.enabled, music.isPlaying));
        Pause();
        // The back key resumes play just like the button.
        Back();
        Assert.Equal((false, 1f), (Shown(p), Time.timeScale));
    }

    // Quit asks; cancel stays paused; OK reaches MainMenu through the FinishLevel ad, or straight once paid
    [Fact]
    public void QuitReachesMainMenuWithAndWithoutAd()
    {
        for (int paid = 0; paid < 2; paid++)
        {
            // Pass 0 has no purchase and goes through the ad. Pass 1 has a purchase flag and quits
            // straight away.
            PlayerPrefsManager.SetInt("first_time_purchase", paid);
            Play();
            PauseMenu p = Pause();
            p.buttonQuit.onClick.Invoke();
            Assert.Equal("NOTICE", DialogScript.Instance.title.text);
            DialogScript.Instance.buttonNegative.onClick.Invoke();
            Assert.Equal((true, 0f), (Shown(p), Time.timeScale));
            p.buttonQuit.onClick.Invoke();
            // Clearing the history makes only the sounds played by the quit count.
            AudioSource.History.Clear();
            DialogScript.Instance.buttonPositive.onClick.Invoke();
            Assert.False(Shown(p));
            // The ad path plays soundOpenDoor twice, and the paid path plays it never.
            Assert.Equal(paid == 0 ? 2 : 0, AudioSource.History.Count(h => h.clip.name == "soundOpenDoor"));
            EngineLoop.Step();
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }
    }

    // The missile button shows once unlocked (level 3+, kept) and its strike kills half the zombies
    [Fact]
    public void MissileUnlocksAndKillsHalf()
    {
        // On level 1, before any unlock, the missile button stays hidden.
        Assert.False(Play().buttonUseMissile.gameObject.activeSelf);
        PlayerPrefsManager.SetSelectedLevel(3);
        // Reaching level 3 unlocks the missile, and the unlock is kept when level 1 is played
        // again.
        Play();
        PlayerPrefsManager.SetSelectedLevel(1);
        GamePlayMenu hud = Play();
        Button b = hud.buttonUseMissile;
        Assert.True(Shown(b));
        WaveRoot w = GameLevelController.Instance.ActiveEnemyWave;
        Assert.True(Until(() => w.SpawnedZombies.Count == 3, 5));
        // The third zombie is the one expected to survive the strike.
        BaseEnemy z = w.SpawnedZombies[2];
        b.onClick.Invoke();
        Assert.Equal("soundMissileSupportStart", AudioSource.History.Last().clip.name);
        Assert.True(Until(() => b.interactable, 3));
        // Of three zombies only z is left, so the strike killed two.
        Assert.Same(z, Assert.Single(w.SpawnedZombies));
        // The killed zombies' coins bring the HUD gold to 10.
        Assert.True(Until(() => hud.textGold.text == "10", 5));
    }
}
