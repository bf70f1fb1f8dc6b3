/*
 * Plays the combo mode scene through the stub engine, closes the bonus popup and waits on game
 * conditions with Until and EngineLoop.Run, then checks the popups, the wallet and whether the
 * FinishComboMode ad is still loaded. The wallet and the ad state are read through MoneySystem and
 * the stub AdsController.
 */
using OPAds;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ComboTests : GameTest
{
    static (int, int) Wallet() => (MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys());

    static bool InMainMenu() => SceneManager.GetActiveScene().name == "MainMenu";

    // The bonus popup, the combo target reached, the waves cleared: the bonus is paid and shown
    [Fact]
    public void ComboWinPaysBonus()
    {
        Load("ComboMode", 1.5f);
        PopupComboInformations pop = PopupComboInformations.Instance;
        // A timeScale of 0 shows that the game stays paused while the bonus popup is open.
        Assert.Equal((true, "500", "0", 0f), (Shown(pop), pop.textGold.text, pop.textRuby.text, Time.timeScale));
        pop.buttonClose.onClick.Invoke();
        Assert.True(Until(Finder.Instance.gamePlayerManager.IsPlaying, 10));
        ComboModeController cm = Object.FindObjectOfType<ComboModeController>();
        Assert.True(Until(() => cm.IsCompleted, 30, true));
        Assert.True(Until(() => Shown(ComboVictoryMenu.Instance), 30, true));
        Assert.Equal(("500", "0"), (ComboVictoryMenu.Instance.textGold.text, ComboVictoryMenu.Instance.textRuby.text));
        Assert.Equal((500, 0), Wallet());
    }

    // Waves cleared under the target (a hit breaks the combo) lose, pay nothing and reach the main
    // menu through the ad; a death after paying first_time_purchase goes there straight
    [Fact]
    public void ComboLossPaysNothingAndReachesMainMenu()
    {
        Load("ComboMode", 1.5f);
        PopupComboInformations.Instance.buttonClose.onClick.Invoke();
        // Scoring 400 first and then being hurt makes sure the combo is broken before the waves
        // are cleared at 900.
        Assert.True(Until(() => Finder.Instance.scoreController.CurrentScore >= 400, 20, true));
        Assert.True(Until(() => Finder.Instance.playerController.IsHurt, 10));
        ComboModeController cm = Object.FindObjectOfType<ComboModeController>();
        Assert.True(Until(() => Finder.Instance.scoreController.CurrentScore >= 900, 30, true));
        Assert.False(cm.IsCompleted);
        // Waiting 0.9 seconds without reaching the main menu, then reaching it within 0.3 seconds
        // more, pins the return to between 0.9 and 1.2 seconds after the score check.
        EngineLoop.Run(0.9f);
        Assert.False(InMainMenu());
        Assert.True(Until(InMainMenu, 0.3f));
        // In the stub, ShowAd unloads the placement, so false means the ad was shown.
        Assert.Equal((0, 0, false), (MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys(),
            AdsController.Instance.IsAdsLoaded(AdPlacement.FinishComboMode)));

        PlayerPrefsManager.SetInt("first_time_purchase", 1);
        Load("ComboMode", 1.5f);
        PopupComboInformations.Instance.buttonClose.onClick.Invoke();
        Assert.True(Until(InMainMenu, 60));
        // The ad is still loaded here, so this time the return to the main menu skipped it.
        Assert.Equal((0, 0, true), (MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys(),
            AdsController.Instance.IsAdsLoaded(AdPlacement.FinishComboMode)));
    }
}
