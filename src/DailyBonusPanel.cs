/*
 * Tracks a once-per-day bonus in stored preferences and, on start, opens the bonus dialog after
 * half a second when today's bonus is unclaimed and the player has completed something. The day is
 * stored as a month-day-year string, so a claim blocks further claims until the local date string
 * changes.
 */
using UnityEngine;
using System.Collections;

public class DailyBonusPanel : MonoBehaviour
{

    void Start()
    {
		if(!CanClaim())
		{
			return;
		}
		// check case is level 1, do not display this UI
		if (PlayerPrefsManager.GetCompletedLevel() == 0 && PlayerPrefsManager.GetCompletedStage() == 0)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		StartCoroutine(ShowDialogDelay("auto_claim"));
    }

    public bool CanClaim()
    {
		string day = PlayerPrefsManager.GetString("daily_bonus_day", string.Empty);
	    var today = System.DateTime.Now.ToString("MMddyyyy");
	    return !day.Equals (today);
    }

    public void Claim()
    {
        int count = PlayerPrefsManager.GetInt("daily_bonus", 0);
	    var today = System.DateTime.Now.ToString("MMddyyyy");

        PlayerPrefsManager.SetInt ("daily_bonus", count + 1);
        PlayerPrefsManager.SetString ("daily_bonus_day", today);
	}

    IEnumerator ShowDialogDelay(string referrer)
    {
        yield return new WaitForSeconds(0.5f);
        int dailyBonusCount = PlayerPrefsManager.GetInt("daily_bonus", 0);
        // A zero claim count marks the first bonus, since Claim increments the count on every
        // claim.
        bool isFirstBonus = dailyBonusCount == 0;
        DailyBonusMenu.Show(referrer, dailyBonusCount, isFirstBonus);
    }

    public void ShowDialogFromMapMenu()
    {
        StartCoroutine(ShowDialogDelay("map_menu"));
    }
}
