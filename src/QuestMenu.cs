/*
 * A menu listing quests from GameQuestManager, with one prebuilt row per quest index. Show opens
 * the menu and refreshes every row. On a claim, GameQuestManager decides the payout. Only a
 * non-null payout shows the reward popup and refreshes that row. The back key closes the menu.
 */
using UnityEngine;

public class QuestMenu : SimpleMenu<QuestMenu>
{
    public ListQuestItem[] rows;
    public QuestRewardPopup rewardPopup;

    public static new void Show()
    {
        Open();
        Instance.Refresh();
    }

    void Refresh()
    {
        var quests = GameQuestManager.Instance.quests;
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].Index = i;
            // Row i shows quests[i], so quests must have at least rows.Length entries or this
            // throws.
            rows[i].SetQuest(quests[i]);
        }
    }

    public void OnClaimClick(ListQuestItem row)
    {
        OpCoin paid = GameQuestManager.Instance.Claim(GameQuestManager.Instance.quests[row.Index]);
        if (paid == null)
            return;
        rewardPopup.gameObject.SetActive(true);
        rewardPopup.ShowUp(paid.gold, paid.ruby);
        row.Refresh();
    }

    public override void OnBackPressed()
    {
        Close();
    }
}
