/*
 * Runs the game's scripted first level. After a short wait it opens a welcome dialog that pauses
 * gameplay, then races a fixed timer against a player health check to show a missile-support
 * dialog. Closing that dialog rewires the missile button to call the strike, and the strike's
 * completion callback opens the end dialog. Closing the end dialog grants gold and rubies,
 * declares victory and records that the intro is passed. Each dialog pauses gameplay through the
 * game player manager, and its close path unpauses it.
 */
using System.Collections;
using UnityEngine;

public class IntroController : MonoBehaviour
{
    /// <summary>
    /// All delays are in seconds. The health threshold is a fraction of max health, so 0.3 means 30
    /// percent.
    /// </summary>
    [Header("Configs")]
    public float delayStartIntro = 1;
    public float delayShowSwitchGun = 10;
    public float delayToEndIntro = 60;
    public float minHealthPercentToCallMissileSupport = 0.3f;
    public int rubyReward;
    public int goldReward = 2000;

    [Header("Message Intro")]
    public string messageOpen = "Hello! I'm D-Man, Zombie Killer. Nice to meet you! Let's kill some of them to prepare our breakfast!";
    public string messageCallSupport = "Let's end up them quickly! Call our missile support backup now!";
    public string messageEnd = "Yeah! We've defeated all of them, let's save the city!";
    private PlayerController player;
    private float playerMaxHealth;

    // Use this for initialization
    IEnumerator Start()
    {
        // The player and the manager are read only after this 0.1 second wait, not in the first
        // frame.
        yield return new WaitForSeconds(0.1f);

        player = Finder.Instance.playerController;
        playerMaxHealth = player.maxHealth;

        Finder.Instance.gamePlayerManager.IsShowReady = false;

        // Invoke looks the method up by its name string, so renaming ShowMessageOpenIntro silently
        // stops the welcome dialog from appearing.
        Invoke("ShowMessageOpenIntro", delayStartIntro);
        // These three coroutines run at the same time. Whichever missile call comes first stops the others.
        StartCoroutine(CheckDelayToCallMissile());
        StartCoroutine(CheckPlayerHealth());
        // The missile path calls StopAllCoroutines, so if health drops low before
        // delayShowSwitchGun runs out, the switch-gun tutorial is cancelled too.
        StartCoroutine(CheckDelayToSwitchGun());

        SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(FireBaseEvent.EVENT_INTRO_START);
    }

    IEnumerator CheckDelayToSwitchGun()
    {
        yield return new WaitForSeconds(delayShowSwitchGun);
        ShowSwitchGunTut();
    }

    private void ShowSwitchGunTut()
    {
        TutorialManager tutorialManager = Finder.Instance.tutorialManager;

        if (tutorialManager == null) return;

        tutorialManager.KillAllTuts();
        if (!tutorialManager.IsTutLearnedOrNotExist(TUT_TYPE.SWITCHING_GUN))
        {
            tutorialManager.TutByType(TUT_TYPE.SWITCHING_GUN, null, false);
        }
    }

    private void ShowMessageOpenIntro()
    {
        DialogController.Instance.ShowDialog(messageOpen, OnDialogMessageOpenIntroClose);
        Finder.Instance.gamePlayerManager.Pause(true);
    }

    private void OnDialogMessageOpenIntroClose(DialogScript obj)
    {
        Finder.Instance.gamePlayerManager.Pause(false);
    }

    public IEnumerator CheckDelayToCallMissile()
    {
        yield return new WaitForSeconds(delayToEndIntro);
        ShowMessageCallSupport();
        // StopAllCoroutines here also ends the health poll and any tutorial timer still pending on
        // this component.
        StopAllCoroutines();
    }

    private IEnumerator CheckPlayerHealth()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (IsPlayerLowHealth())
            {
                ShowMessageCallSupport();
                StopAllCoroutines();
                break;
            }
        }
    }

    private bool IsPlayerLowHealth()
    {
        float currentHealth = player.Health;

        // Example: max health 100 and current health 30 give 0.3, which is at or below the default
        // 0.3 threshold and triggers support.
        float healthPercent = currentHealth / playerMaxHealth;

        if (healthPercent <= minHealthPercentToCallMissileSupport)
        {
            return true;
        }

        return false;
    }

    private void ShowMessageCallSupport()
    {
        Menu<GamePlayMenu>.Instance.SetActiveButtonUseMissile();
        Finder.Instance.tutorialManager.KillAllTuts();
        DialogController.Instance.ShowDialog(messageCallSupport, OnDialogMessageCallSupportClose);
        Finder.Instance.gamePlayerManager.Pause(true);
    }

    private void OnDialogMessageCallSupportClose(DialogScript obj)
    {
        // Clearing first leaves CallMissileSupport as the button's only click handler.
        Menu<GamePlayMenu>.Instance.buttonUseMissile.onClick.RemoveAllListeners();
        Menu<GamePlayMenu>.Instance.buttonUseMissile.onClick.AddListener(CallMissileSupport);

        TutorialManager tut = Finder.Instance.tutorialManager;
        if (tut)
        {
            // The game stays paused until the rescue-button tutorial finishes and runs this
            // callback. With no tutorial manager, gameplay unpauses at once.
            tut.TutByType(TUT_TYPE.RESCUE_BUTTON, () => { Finder.Instance.gamePlayerManager.Pause(false); });
        }
        else
        {
            Finder.Instance.gamePlayerManager.Pause(false);
        }
    }

    private void CallMissileSupport()
    {
        // Removing the listeners makes the button a one-shot: later clicks do nothing until
        // something adds a handler again.
        Menu<GamePlayMenu>.Instance.buttonUseMissile.onClick.RemoveAllListeners();
        MissileSupportController.Instance.SpawnMissiles(ShowMessageEndIntro);
        NotificationCallBackupMenu.Show();
    }

    private void ShowMessageEndIntro()
    {
        Finder.Instance.gamePlayerManager.StopAllWaves();
        Finder.Instance.gamePlayerManager.SetEnabledEasyTouch(false);
        // Rewards, victory and the passed-intro flag are applied only when the end dialog closes,
        // not when it opens.
        DialogController.Instance.ShowDialog(messageEnd, (obj) =>
        {
            Finder.Instance.gamePlayerManager.AddGoldAndRuby(goldReward, rubyReward);
            Finder.Instance.gamePlayerManager.MakeGameVictory();
            PlayerPrefsManager.SetIsPassIntro(true);
        });
    }
}
