/*
 * Plays a kill-streak effect whenever the combo count reported by the event manager exactly equals
 * one of the configured streak thresholds. The sound always plays, along with either an animated
 * image or a text notification.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class KillStreak
{
    public string name;
    public int combo;
    public Sprite image;
    public AudioClipExtend sound;
}

public class KillStreakSystem : MonoBehaviour
{
    [Header("Reference")]
    public Image imageKillStreak;

    [Header("Kill streaks")]
    public KillStreak[] killStreaks;

    void Start()
    {
        EventManager.Instance.AddListener<OnComboChange>(OnComboChange);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnComboChange>(OnComboChange);
    }

    private void OnComboChange(OnComboChange parameters)
    {
        CheckKillStreak(parameters.currentCombo);
    }

    private void CheckKillStreak(int currentCombo)
    {
        // Only an exact match fires, so with streaks at 5 and 10 a combo of 7 shows nothing. The
        // first matching entry wins.
        for (int i = 0; i < killStreaks.Length; i++)
        {
            if (currentCombo == killStreaks[i].combo)
            {
                ShowKillStreak(killStreaks[i]);
                break;
            }
        }
    }

    private void ShowKillStreak(KillStreak killStreak)
    {
        SoundManager.Instance.PlaySound(killStreak.sound.clip, 1f);

        if (killStreak.image != null)
        {
            imageKillStreak.sprite = killStreak.image;
            imageKillStreak.SetNativeSize();
            // Replays the animation from its start (normalized time 0), even if it is already
            // running.
            imageKillStreak.GetComponent<Animator>().Play("Effect01", -1, 0f);
        }
        else
        {
            NotificationMenu.Show(killStreak.name, true);
        }
    }
}
