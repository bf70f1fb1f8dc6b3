using UnityEngine;

public class QuestPanel : MonoBehaviour
{
	public GameObject questNotification;

	/// <summary>
	/// This panel has was initialized in Main menu
	/// It will chech to activate itself
	///  base on the event cleared level
	/// </summary>
	void Start()
	{
		// check case is level 1, do not display this UI
		if (PlayerPrefsManager.GetCompletedLevel() == 0 && PlayerPrefsManager.GetCompletedStage() == 0)
		{
			gameObject.SetActive(false);
		}
        else 
	       gameObject.SetActive(true);
    }

    #region Button Quest
    public void OpenQuestMenu()
    {
        QuestMenu.Show();
    }
    #endregion

    /// <summary>
    /// Visible only once a level or stage has been cleared; this matches the check in Start.
    /// </summary>
    public void OnBecameVisible()
    {
        // check case is level 1, do not display this UI
        gameObject.SetActive(PlayerPrefsManager.GetCompletedLevel() > 0 || PlayerPrefsManager.GetCompletedStage() > 0);

        // An inactive panel leaves the badge as it was.
        if (questNotification == null || !gameObject.active)
            return;

        var countQuest = GameQuestManager.Instance.GetCompletedQuestCount();
        var txtCountQuest = questNotification.GetComponentInChildren<TMPro.TextMeshProUGUI>();
        if (txtCountQuest != null)
            txtCountQuest.text = countQuest.ToString();

        // The badge shows only when at least one quest is completed.
        if (countQuest <= 0)
            questNotification.gameObject.SetActive(false);
        else
            questNotification.gameObject.SetActive(true);
    }
}
