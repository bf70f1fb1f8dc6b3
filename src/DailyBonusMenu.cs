using TMPro;
using UnityEngine;

public class DailyBonusMenu : Dialog<DailyBonusMenu>
{
    public TextMeshProUGUI textDay;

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
    }

    public void OnClaimClick()
    {
        DailyBonusPanel panel = FindObjectOfType<DailyBonusPanel>();
        if (panel != null)
            panel.Claim();
        Close();
    }

    public override void OnBackPressed()
    {
        Close();
    }
}
