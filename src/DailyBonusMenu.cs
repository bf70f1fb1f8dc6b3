using System;
using TMPro;
using UnityEngine;

public class DailyBonusMenu : Dialog<DailyBonusMenu>
{
    public TextMeshProUGUI textDay;
    public TextMeshProUGUI textReward;

    // The reward of each day; the last one stands for every later day.
    public OpCoin[] rewards = { new OpCoin(100, 0), new OpCoin(200, 0), new OpCoin(300, 0), new OpCoin(400, 0), new OpCoin(500, 5) };

    public string referrer;
    public int count;
    public bool isFirst;

    public static void Show(string referrer, int count, bool isFirst)
    {
        Open();
        Instance.referrer = referrer;
        Instance.count = count;
        Instance.isFirst = isFirst;
        Instance.textDay.text = "DAY " + (count + 1);
        OpCoin reward = Instance.Reward();
        Instance.textReward.text = reward.gold + " gold, " + reward.ruby + " rubies";
    }

    private OpCoin Reward()
    {
        return rewards[Math.Min(count, rewards.Length - 1)];
    }

    // Opened from the map on a day already claimed, the dialog only shows.
    public void OnClaimClick()
    {
        DailyBonusPanel panel = FindObjectOfType<DailyBonusPanel>();
        if (panel != null && panel.CanClaim())
        {
            MoneySystem.Instance.AddOpCoin(Reward());
            panel.Claim();
        }
        Close();
    }

    public override void OnBackPressed()
    {
        Close();
    }
}
