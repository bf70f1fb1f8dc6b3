/*
 * Drives the GamePlay scene through player deaths and checks the revive menu, the two end screens,
 * and what reaches the wallet and the level record. Every phase waits on game time through
 * EngineLoop, so the seconds given to Until and Run bound how long each phase may take. The revive
 * price is tried both ways: ten rubies pay it and five are refused. A boss level offers no revive
 * at all.
 */
using HedgehogTeam.EasyTouch;
using Kino;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DeathTests : GameTest
{
    /// <summary>
    /// Packs gold and rubies into one tuple so a single Assert.Equal compares both balances.
    /// </summary>
    static (int, int) Wallet() => (MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys());

    /// <summary>
    /// A death can end on either menu, the double-reward screen or GameOverMenu, so the game counts
    /// as over when either one is visible.
    /// </summary>
    static bool Over() => Shown(DoubleRewardMenu.Instance) || Shown(GameOverMenu.Instance);

    // Two kills, death, paid revive, play goes on; second death: game over with wallet and record
    [Fact]
    public void PaidReviveThenSecondDeathEndsGame()
    {
        // Ten rubies exactly cover the revive here, because after paying the ruby count is
        // expected to be 0.
        MoneySystem.Instance.AddRubys(10);
        bool revived = false;
        // The lambda sets a captured local, so a later tuple assertion can confirm that
        // OnReviveSuccess was raised.
        EventManager.Instance.AddListener<OnReviveSuccess>(e => revived = true);
        Load("GamePlay");
        GamePlayManager gm = Finder.Instance.gamePlayerManager;
        PlayerController p = Finder.Instance.playerController;
        WaveRoot w = GameLevelController.Instance.ActiveEnemyWave;
        // With shoot set, every spawned zombie is killed each frame until the score reaches 150.
        // Shooting then stops, so the zombies can kill the player.
        Assert.True(Until(() => Finder.Instance.scoreController.CurrentScore >= 150, 10, true));
        Assert.True(Until(() => Shown(ReviveMenu.Instance), 30));
        // At death the game freezes: health 0, time scale 0, touch input off and the music
        // stopped.
        Assert.Equal((0f, 0f, false, false), (p.Health, Time.timeScale, EasyTouch.instance.enabled, SoundManager.Instance.musicSource.isPlaying));
        // While the revive menu is up, every zombie in the wave is deactivated.
        Assert.True(w.SpawnedZombies.TrueForAll(z => !z.gameObject.activeSelf));
        ReviveMenu.Instance.buttonPayRubys.onClick.Invoke();
        // Half a second after paying, the rubies are spent, the menu is closed, and the
        // "Rewinding" warning runs with the AnalogGlitch camera effect.
        EngineLoop.Run(0.5f);
        Assert.Equal((0, false, "Rewinding", true), (MoneySystem.Instance.GetCurrentRubys(), Shown(ReviveMenu.Instance),
            WarningMenu.Instance.textWarning.text, Camera.main.GetComponent<AnalogGlitch>().enabled));
        EngineLoop.Run(1);
        // One second later the wave holds a single zombie and play has not resumed yet.
        Assert.Equal((1, false), (w.SpawnedZombies.Count, gm.IsPlaying()));
        Assert.True(Until(gm.IsPlaying, 2));
        // Once play resumes, health is back at 50, time runs at 1, the warning and black-and-white
        // effect are off, and touch input works again.
        Assert.Equal((50f, 1f, true, false, false, true), (p.Health, Time.timeScale, revived, Shown(WarningMenu.Instance),
            Camera.main.GetComponent<BWEffect>().enabled, EasyTouch.instance.enabled));
        // Without shooting, three more seconds let the wave grow to three zombies.
        EngineLoop.Run(3);
        Assert.Equal(3, w.SpawnedZombies.Count);
        // With nobody shooting, the player dies a second time within 30 s.
        Assert.True(Until(Over, 30));
        // The second death offers no revive.
        Assert.False(Shown(ReviveMenu.Instance));
        Assert.Equal((10, 1), Wallet());
        LevelData r = LevelManager.Instance.GetLevelData(1, 1);
        // A lost run is still recorded: score 150, 10 gold, 1 ruby and 0 stars, matching the
        // wallet above.
        Assert.Equal((150, 10, 1, 0), (r.score, r.golds, r.rubys, r.stars));
        // Watching the ad doubles the run's reward, from 10 to 20 gold and from 1 to 2 rubies,
        // both on the game-over screen and in the wallet.
        DoubleRewardMenu.Instance.buttonWatch.onClick.Invoke();
        Assert.True(Until(() => Shown(GameOverMenu.Instance), 2));
        GameOverMenu g = GameOverMenu.Instance;
        Assert.Equal(("150", "20", "2"), (g.textScore.text, g.textGold.text, g.textRuby.text));
        Assert.Equal((20, 2), Wallet());
        // Retry goes back to MainMenu with the equip screen open on stage 1, level 1.
        g.buttonRetry.onClick.Invoke();
        EngineLoop.Run(0.1f);
        Assert.Equal(("MainMenu", true, 1, 1), (SceneManager.GetActiveScene().name, Shown(EquipMenu.Instance), EquipMenu.Instance.stage, EquipMenu.Instance.level));
    }

    // Too few rubies: refused, the menu stays; its clock then gives up into game over
    [Fact]
    public void TooFewRubiesRefusedThenClockGivesUp()
    {
        // Five rubies are below the price, so pressing pay leaves the wallet and the menu
        // unchanged.
        MoneySystem.Instance.AddRubys(5);
        Load("GamePlay");
        Assert.True(Until(() => Shown(ReviveMenu.Instance), 30));
        ReviveMenu.Instance.buttonPayRubys.onClick.Invoke();
        // 9.5 s after the refused payment the countdown reads "1" and the menu is still up. Within
        // one more second it gives up into an end screen.
        EngineLoop.Run(9.5f);
        Assert.Equal((true, 5, "1"), (Shown(ReviveMenu.Instance), MoneySystem.Instance.GetCurrentRubys(), ReviveMenu.Instance.textClock.text));
        Assert.True(Until(Over, 1));
        Assert.False(Shown(ReviveMenu.Instance));
    }

    // A death on a boss level goes straight to game over
    [Fact]
    public void BossLevelDeathIsGameOver()
    {
        // Level 10 is selected, and the wave's HasBoss flag confirms that it holds a boss.
        PlayerPrefsManager.SetSelectedLevel(10);
        MoneySystem.Instance.AddRubys(10);
        Load("GamePlay");
        Assert.True(GameLevelController.Instance.ActiveEnemyWave.HasBoss);
        Assert.True(Until(Over, 30));
        // The revive menu never got an instance on this level.
        Assert.True(ReviveMenu.Instance == null);
        Assert.True(AudioSource.History.Exists(h => h.clip.name == "soundGameOver"));
        // The ten rubies stay untouched and the lost run adds no gold.
        Assert.Equal((0, 10), Wallet());
    }
}
