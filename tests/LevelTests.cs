/*
 * Plays level 1-1 to a win, checking the countdown, coin pickups, payment, saved record and
 * progress. It then replays with a raised victory count to check that the rate prompt comes before
 * the double-reward menu. The post-win menus form a chain that is tapped through in order, and the
 * wallet is checked after skipping and after watching.
 */
using HedgehogTeam.EasyTouch;
using OPAds;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : GameTest
{
    static (int, int) Wallet() => (MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys());

    // Loading, coins, a win with kills only; then a run through rate, thank-you and double reward in order
    [Fact]
    public void WinLevelThenRateAndDoubleReward()
    {
        // Loading for 2.5 s shows the ready countdown with touch input off, and both ad placements
        // already loaded.
        Load("GamePlay", 2.5f);
        GamePlayManager gm = Finder.Instance.gamePlayerManager;
        Assert.Equal((true, false, true, true), (Shown(NotificationReadyGame.Instance), EasyTouch.instance.enabled,
            AdsController.Instance.IsAdsLoaded(AdPlacement.X2Victory), AdsController.Instance.IsAdsLoaded(AdPlacement.Revive)));
        // The second active gun is parented under gunPosition.
        Assert.Equal(gm.gunPosition, PlayerEquipmentContainer.Instance.activeGuns[1].transform.parent);
        // 2.4 s of countdown from 2.3 s, then the ShowUp clip (1 s) and one second more
        Assert.True(Until(() => !Shown(NotificationReadyGame.Instance), 5));
        // Play is ready between 6.7 and 6.8 s of game time.
        Assert.InRange(Time.time, 6.7f, 6.8f);
        Assert.True(Until(gm.IsPlaying, 5));
        Assert.Equal((true, 1), (EasyTouch.instance.enabled, GameLevelController.Instance.ActiveEnemyWave.SpawnedZombies.Count));
        ShootAll();
        GamePlayMenu hud = GamePlayMenu.Instance;
        // The kill gives 100 score and combo 1 at once, but the gold text still reads 0 until the
        // coin arrives.
        Assert.Equal(("0", 100, 1), (hud.textGold.text, Finder.Instance.scoreController.CurrentScore, ComboController.Instance.currentCombo));
        EngineLoop.Run(0.7f);
        // 0.7 s later the coin has added 10 gold and 1 ruby to the HUD.
        Assert.Equal(("10", "1"), (hud.textGold.text, hud.textRuby.text));
        Assert.True(Until(() => Shown(DoubleRewardMenu.Instance), 60, true));
        // the last kill's coin lands after the payment: 30 + 3 stars x 200 gold, 3 rubies
        Assert.Equal((630, 3), Wallet());
        LevelData r = LevelManager.Instance.GetLevelData(1, 1);
        // The record's 630 gold and 3 rubies match the wallet, together with 3 stars.
        Assert.Equal((15550, 630, 3, 3), (r.score, r.golds, r.rubys, r.stars));
        // Completed stage 0 and level 1 mean the first level of the first stage is done. The
        // victory count becomes 1.
        Assert.Equal((0, 1, 1), (PlayerPrefsManager.GetCompletedStage(), PlayerPrefsManager.GetCompletedLevel(), PlayerPrefsManager.GetInt("victory_count")));
        Assert.Contains("\"stars\":3", PlayerPrefs.GetString(PlayerPrefsManager.LAST_FINISHED_LEVEL_INFO));
        // The double-reward menu freezes time and touch input, and the first win shows no rate
        // menu.
        Assert.Equal((0f, false, false), (Time.timeScale, EasyTouch.instance.enabled, Shown(RateMenu.Instance)));
        DoubleRewardMenu.Instance.buttonSkip.onClick.Invoke();
        Assert.True(Until(() => Shown(VictoryMenu.Instance), 2));
        VictoryMenu v = VictoryMenu.Instance;
        Assert.Equal(("550", "7", "100", "40", "4"), (v.textScore.text, v.textCombo.text, v.textHealth.text, v.textGold.text, v.textRuby.text));
        Assert.True(v.stars[2].activeSelf && v.comboStar.activeSelf && v.healthStar.activeSelf);
        v.buttonNext.onClick.Invoke();
        EngineLoop.Run(0.1f);
        Assert.Equal(("MainMenu", true), (SceneManager.GetActiveScene().name, Shown(UnlockBonusFeaturesMenu.Instance)));

        // Setting the stored count to 2 makes the next win show RateMenu before any reward menu.
        PlayerPrefsManager.SetInt("victory_count", 2);
        Load("GamePlay");
        Assert.True(Until(() => Shown(RateMenu.Instance), 60, true));
        Assert.False(Shown(DoubleRewardMenu.Instance) || Shown(VictoryMenu.Instance));
        // While the rate prompt is up, the last-level info carries stars -1.
        Assert.Contains("\"stars\":-1", PlayerPrefs.GetString(PlayerPrefsManager.LAST_FINISHED_LEVEL_INFO));
        RateMenu.Instance.buttonRate.onClick.Invoke();
        // Rating opens an "Awesome" dialog and stores show_rate_menu as true.
        Assert.Equal((true, "Awesome", true), (Shown(DialogScript.Instance), DialogScript.Instance.title.text, PlayerPrefsManager.GetBool("show_rate_menu")));
        DialogScript.Instance.buttonPositive.onClick.Invoke();
        Assert.Equal((true, "80"), (Shown(DoubleRewardMenu.Instance), DoubleRewardMenu.Instance.textGold.text));
        DoubleRewardMenu.Instance.buttonWatch.onClick.Invoke();
        Assert.True(Until(() => Shown(VictoryMenu.Instance), 2));
        v = VictoryMenu.Instance;
        Assert.Equal(("80", "8"), (v.textGold.text, v.textRuby.text));
        // After watching, the victory screen shows 80 gold and 8 rubies, and the ad time is
        // stamped in PlayerPrefs.
        Assert.Equal((1300, 10), Wallet());
        Assert.True(PlayerPrefs.GetFloat("x2_ads_last_time") > 0);
    }
}
