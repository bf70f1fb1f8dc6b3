/*
 * Plays the scripted intro level and the tutorials of the early levels, checking that dialogs and
 * tutorial screens freeze time at scale 0 and release it when closed. The first test follows a new
 * player from the Loading scene through the intro to its victory, and then back through Loading.
 * The second checks when levels 1-2 and 1-3 show their intro panels and tutorial prompts. Progress
 * stored in PlayerPrefs decides which scene Loading opens, and tapping a tutorial records a flag
 * there.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class IntroTests : GameTest
{
    /// <summary>
    /// Indexes tutViews by the enum's integer value, so the enum order has to match the array
    /// order.
    /// </summary>
    static GameObject Tut(TUT_TYPE t) => Finder.Instance.tutorialManager.tutViews[(int)t];

    /// <summary>
    /// Fires the object's Button onClick directly, without simulating a touch.
    /// </summary>
    static void Tap(GameObject o) => o.GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Matches both visibility and the exact message text, so one open dialog is not mistaken for
    /// another.
    /// </summary>
    static bool Dialog(string message) => Shown(DialogScript.Instance) && DialogScript.Instance.message.text == message;

    // A new player's first scene goes on to the INTRO script, run to the victory with its reward and
    // pass flag; Next opens 1-1's equip screen; once passed, the first scene goes on to the main menu
    [Fact]
    public void IntroRunsToVictory()
    {
        // With fresh prefs the intro has not been passed, so the Loading scene forwards to Intro.
        Load("Loading");
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        IntroController ic = Object.FindObjectOfType<IntroController>();
        ic.delayToEndIntro = 15; // the timer calls support before low health does
        // The opening dialog holds time at 0 until its positive button is pressed.
        Assert.True(Until(() => Dialog(ic.messageOpen), 2));
        Assert.Equal(0f, Time.timeScale);
        DialogScript.Instance.buttonPositive.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Until(() => Tut(TUT_TYPE.SWITCHING_GUN).activeSelf, 11));
        Tap(Tut(TUT_TYPE.SWITCHING_GUN));
        // With the shortened delay, the support-call dialog should arrive within 60 s. It freezes
        // time and shows the missile button.
        Assert.True(Until(() => Dialog(ic.messageCallSupport), 60));
        Button missile = GamePlayMenu.Instance.buttonUseMissile;
        Assert.Equal((0f, true), (Time.timeScale, missile.gameObject.activeSelf));
        DialogScript.Instance.buttonPositive.onClick.Invoke();
        // Confirming the dialog brings up the rescue-button tutorial, which keeps time frozen
        // until it is tapped.
        Assert.Equal((true, 0f), (Tut(TUT_TYPE.RESCUE_BUTTON).activeSelf, Time.timeScale));
        Tap(Tut(TUT_TYPE.RESCUE_BUTTON));
        Assert.Equal(1f, Time.timeScale);
        // low health after the timer's call calls support no more
        Finder.Instance.playerController.TakeDamage(Finder.Instance.playerController.Health - 20);
        // Over 0.6 s the dialog does not come back and time keeps running, since support was
        // already called.
        EngineLoop.Run(0.6f);
        Assert.Equal((false, 1f), (Shown(DialogScript.Instance), Time.timeScale));
        missile.onClick.Invoke();
        // Using the missile brings up the call-backup notification.
        Assert.True(Shown(NotificationCallBackupMenu.Instance));
        Assert.True(Until(() => Dialog(ic.messageEnd), 2));
        // Three seconds later the notification is closed and the wave has no zombies left.
        EngineLoop.Run(3);
        Assert.False(Shown(NotificationCallBackupMenu.Instance));
        Assert.Empty(GameLevelController.Instance.ActiveEnemyWave.SpawnedZombies);
        DialogScript.Instance.buttonPositive.onClick.Invoke();
        Assert.True(Until(() => Shown(VictoryMenu.Instance), 10));
        VictoryMenu v = VictoryMenu.Instance;
        // The victory screen shows 2030 gold, 3 rubies and the third star. The wallet holds 2630
        // gold, 600 above the shown figure, which equals three stars at 200 gold each.
        Assert.Equal(("2030", "3", true, 2630, 3), (v.textGold.text, v.textRuby.text, v.stars[2].activeSelf,
            MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys()));
        // The pass flag is stored, and no ready-game notification was created in the intro.
        Assert.Equal((true, true), (PlayerPrefsManager.GetBool(PlayerPrefsManager.PASS_INTRO), NotificationReadyGame.Instance == null));
        v.buttonNext.onClick.Invoke();
        EngineLoop.Run(0.1f);
        Assert.Equal((true, 1, 1), (Shown(EquipMenu.Instance), EquipMenu.Instance.stage, EquipMenu.Instance.level));
        // With the intro passed, Loading now forwards to MainMenu.
        Load("Loading");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    // Level 1-2 shows the environment then the enemy intro before play, the weapon tut 0.5 s into play;
    // level 1-3 shows the rescue tut after 20 s of play
    [Fact]
    public void IntroScreensAndTutorials()
    {
        PlayerPrefsManager.SetSelectedLevel(2);
        // Loading for 1.5 s gives level 1-2 time to open its environment panel.
        Load("GamePlay", 1.5f);
        EnvironmentIntroManager env = Object.FindObjectOfType<EnvironmentIntroManager>();
        EnemyIntroManager enemy = Object.FindObjectOfType<EnemyIntroManager>();
        // The environment panel comes first with the enemy panel hidden, time frozen and touch
        // input off.
        Assert.Equal((true, false, 0f, false), (env.panel.activeSelf, enemy.panel.activeSelf, Time.timeScale, EasyTouch.instance.enabled));
        Tap(env.panel.transform.Find("ButtonClose").gameObject);
        // Closing the environment panel reveals the enemy panel, and time stays frozen.
        Assert.Equal((false, true, 0f), (env.panel.activeSelf, enemy.panel.activeSelf, Time.timeScale));
        Tap(enemy.panel.transform.Find("ButtonClose").gameObject);
        GamePlayManager gm = Finder.Instance.gamePlayerManager;
        Assert.True(Until(() => Shown(NotificationReadyGame.Instance), 2));
        Assert.True(Until(gm.IsPlaying, 10));
        // At 0.4 s into play the weapon tutorial is still hidden. After 0.2 s more it can be
        // tapped, so it opens at 0.5 s.
        EngineLoop.Run(0.4f);
        Assert.False(Tut(TUT_TYPE.USE_WEAPON).activeSelf);
        EngineLoop.Run(0.2f);
        Tap(Tut(TUT_TYPE.USE_WEAPON));
        // Tapping the tutorial stores its PlayerPrefs flag as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("TUT_USE_WEAPON"));

        PlayerPrefsManager.SetSelectedLevel(3);
        Load("GamePlay");
        Assert.True(Until(Finder.Instance.gamePlayerManager.IsPlaying, 10));
        // Marks the start of play on level 1-3, to time the rescue tutorial.
        float t0 = Time.time;
        Assert.True(Until(() => Finder.Instance.scoreController.CurrentScore >= 150, 2, true));
        // The weapon tutorial does not show on level 1-3.
        Assert.False(Tut(TUT_TYPE.USE_WEAPON).activeSelf);
        EngineLoop.Run(12);
        Assert.True(Until(() => Finder.Instance.scoreController.CurrentScore >= 450, 5, true));
        Assert.True(Until(() => Tut(TUT_TYPE.RESCUE_BUTTON).activeSelf, 10));
        // The rescue tutorial opens between 20 and 20.1 s after play began, despite the shooting
        // in between.
        Assert.InRange(Time.time - t0, 20, 20.1f);
        Tap(Tut(TUT_TYPE.RESCUE_BUTTON));
        Assert.Equal(1, PlayerPrefs.GetInt("TUT_RESCUE_BUTTON"));
    }
}
