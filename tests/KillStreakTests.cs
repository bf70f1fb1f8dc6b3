/*
 * Checks the kill-streak feedback in GamePlay and the timing of two notification menus. Game time
 * is advanced in small steps to pin when each menu closes.
 */
using UnityEngine;
using Xunit;

public class KillStreakTests : GameTest
{
    // Combos 2 and 3 show their image with "Effect01" and sound; 5 shows its name, a new message restarts the 1 s timer
    [Fact]
    public void StreaksShowImageThenText()
    {
        Load("GamePlay");
        // Shoots only while the combo is below n, so the loop stops exactly at n instead of
        // overshooting it.
        void Combo(int n) => Assert.True(Until(() => { if (ComboController.Instance.currentCombo < n) ShootAll(); return ComboController.Instance.currentCombo == n; }, 20));
        KillStreakSystem k = Object.FindObjectOfType<KillStreakSystem>();
        Animator an = k.imageKillStreak.GetComponent<Animator>();
        for (int i = 0; i < 2; i++)
        {
            Combo(i + 2);
            // Combo 2 uses killStreaks[0] and combo 3 uses killStreaks[1]. Clearing currentState
            // afterwards means the next check sees a fresh play.
            Assert.Equal((k.killStreaks[i].image, "Effect01"), (k.imageKillStreak.sprite, an.currentState));
            Assert.Contains(AudioSource.History, h => h.clip == k.killStreaks[i].sound.clip);
            an.currentState = null;
        }
        Combo(5);
        NotificationMenu n = NotificationMenu.Instance;
        // Combo 5 shows the text "Rampage" in NotificationMenu, and the image animator is not
        // played.
        Assert.Equal((true, "Rampage", null), (Shown(n), n.txtMessage.text, an.currentState));
        EngineLoop.Run(.5f);
        // The new message comes 0.5 s after the first. The menu is still open 0.9 s later and gone
        // 1.1 s after it, so the 1 s timer restarted.
        NotificationMenu.Show("Next", true);
        EngineLoop.Run(.9f);
        Assert.Equal((true, "Next"), (Shown(n), n.txtMessage.text));
        EngineLoop.Run(.2f);
        Assert.False(Shown(n));
    }

    // The intro's missile call shows NotificationCallBackupMenu, which closes 3 s later
    [Fact]
    public void CallBackupMenuClosesAfter3s()
    {
        Load("Intro");
        for (int i = 0; i < 2; i++)
        {
            // Confirms the intro's first two dialogs in turn, shooting while waiting for each one.
            Assert.True(Until(() => Shown(DialogScript.Instance), 90, true));
            DialogScript.Instance.buttonPositive.onClick.Invoke();
        }
        Finder.Instance.tutorialManager.FinishTut();
        GamePlayMenu.Instance.buttonUseMissile.onClick.Invoke();
        NotificationCallBackupMenu m = NotificationCallBackupMenu.Instance;
        // The notification is still up at 2.9 s and gone by 3.1 s.
        EngineLoop.Run(2.9f);
        Assert.True(Shown(m));
        EngineLoop.Run(.2f);
        Assert.False(Shown(m));
    }
}
