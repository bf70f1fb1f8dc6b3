using System;
using UnityEngine;

// A quest with rising targets over one running count (e.g. kill 10, then 50 zombies in all).
// Count and claimed step live in PlayerPrefs; floats so a bar reads 3 of 10 as 0.3.
public class BaseQuestInfoItem
{
    public string id;
    public string title;
    public int iconIndex;
    public float[] targets;
    public QuestReward[] QuestRewards;

    public BaseQuestInfoItem(string id, string title, int iconIndex, float[] targets, params QuestReward[] rewards)
    {
        this.id = id;
        this.title = title;
        this.iconIndex = iconIndex;
        this.targets = targets;
        QuestRewards = rewards;
    }

    public float Count
    {
        get { return PlayerPrefs.GetFloat("quest_" + id + "_count", 0); }
        set { PlayerPrefs.SetFloat("quest_" + id + "_count", value); }
    }

    // Index of the next target to be rewarded.
    public int Step
    {
        get { return PlayerPrefs.GetInt("quest_" + id + "_step", 0); }
        set { PlayerPrefs.SetInt("quest_" + id + "_step", value); }
    }

    public float CurrentTargetValue
    {
        get { return targets[Math.Min(Step, targets.Length - 1)]; }
    }

    public string RealTitle
    {
        get { return string.Format(title, CurrentTargetValue); }
    }

    public float GetCurrentProgress()
    {
        return Math.Min(Count, CurrentTargetValue);
    }

    public bool IsRewardedAllTarget()
    {
        return Step >= targets.Length;
    }

    public bool IsCompleteCurrentTarget()
    {
        return !IsRewardedAllTarget() && Count >= CurrentTargetValue;
    }
}
