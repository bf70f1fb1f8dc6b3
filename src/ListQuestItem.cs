/*
 * Fills one quest list row from a quest info item: title, index number, icon, reward badges,
 * progress text and bar, and claim button state. SetQuest first applies the in-progress look, then
 * overrides it for a quest whose targets are all rewarded (hidden claim and rewards, full bar) or
 * whose current target is complete (enabled, white claim button). The item is cached so Refresh
 * can redraw the row from the same object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using AddComponent;

public class ListQuestItem : ListItemBase
{
    [SerializeField]
    private TextMeshProUGUI _title;
    [SerializeField]
    private Button _claim;
    [SerializeField]
    private TextMeshProUGUI _completed;
    [SerializeField]
    private Slider _progress;

    public TextMeshProUGUI textNumber;
    public GameObject goldReward;
    public GameObject rubyReward;
    public GameObject rewardPanel;
    public Image icon;
    /// <summary>
    /// Last item passed to SetQuest, which Refresh draws again.
    /// </summary>
    private BaseQuestInfoItem cacheQuestItem;

    public void SetQuest(BaseQuestInfoItem item)
    {
        cacheQuestItem = item;
        HandleRewardText(item.QuestRewards);
        SetIcon(item.iconIndex);
        // Shows the zero-based list index as a one-based number, e.g. index 0 shows 1.
        textNumber.text = (Index + 1).ToString();

        rewardPanel.SetActive(true);
        _claim.gameObject.SetActive(true);
        _title.text = item.RealTitle;
        // Claim starts disabled and gray; only the completed-current-target branch below enables
        // it.
        _claim.interactable = false;
        _completed.text = item.GetCurrentProgress().ToString("N0") + "/" + item.CurrentTargetValue.ToString("N0");
        _progress.value = item.GetCurrentProgress() / item.CurrentTargetValue;
        _claim.GetComponentInChildren<TextMeshProUGUI>().color = Color.gray;

        if (item.IsRewardedAllTarget())
        {
            _completed.text = "COMPLETED";
            _progress.value = 1f;
            _claim.gameObject.SetActive(false);
            rewardPanel.SetActive(false);
        }
        else if (item.IsCompleteCurrentTarget())
        {
            _claim.interactable = true;
            _claim.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
        }
    }

    private void SetIcon(int index)
    {
        icon.sprite = GameQuestManager.Instance.GetIcon(index);
    }

    private void HandleRewardText(QuestReward[] questRewards)
    {
        // Both badges start hidden, so a reward type absent from the array stays hidden; if a type
        // appears twice, the last amount wins.
        goldReward.SetActive(false);
        rubyReward.SetActive(false);
        for (int i = 0; i < questRewards.Length; i++)
        {
            switch (questRewards[i].rewardType)
            {
                case (QuestRewardType.Gold):
                    {
                        goldReward.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = questRewards[i].amount.ToString();

                        goldReward.SetActive(true);
                        break;
                    }
                case (QuestRewardType.Ruby):
                    {
                        rubyReward.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = questRewards[i].amount.ToString();

                        rubyReward.SetActive(true);
                        break;
                    }
            }
        }
    }

	public override void Refresh()
    {
        this.SetQuest(cacheQuestItem);
    }
}
