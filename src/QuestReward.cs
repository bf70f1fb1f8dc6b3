/// <summary>
/// A single payout of one currency, worth amount units of rewardType.
/// </summary>
[System.Serializable]
public class QuestReward
{
    public QuestRewardType rewardType;
    public int amount;

    public QuestReward(QuestRewardType rewardType, int amount)
    {
        this.rewardType = rewardType;
        this.amount = amount;
    }
}
