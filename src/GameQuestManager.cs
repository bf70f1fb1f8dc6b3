/*
 * Tracks six fixed quests across scenes. OnEnable subscribes to the game events once, and each
 * event adds to a quest's Count. BaseQuestInfoItem keeps that Count in PlayerPrefs. Claim pays the
 * rewards of the current target and moves Step to the next one. Icons are built on first request,
 * one per quest.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameQuestManager : SingletonDontDestroyMono<GameQuestManager>
{
    /// <summary>
    /// Each quest's iconIndex matches its position in the list. Targets rise, and the title's {0}
    /// shows the current target.
    /// </summary>
    public List<BaseQuestInfoItem> quests = new List<BaseQuestInfoItem>
    {
        new BaseQuestInfoItem("kill_zombies", "Kill {0} zombies", 0, new float[] { 10, 50, 200 }, new QuestReward(QuestRewardType.Gold, 100)),
        new BaseQuestInfoItem("complete_levels", "Complete {0} levels", 1, new float[] { 1, 5, 20 }, new QuestReward(QuestRewardType.Gold, 200)),
        new BaseQuestInfoItem("flawless_levels", "Complete {0} levels without getting hurt", 2, new float[] { 1, 3, 10 }, new QuestReward(QuestRewardType.Ruby, 2)),
        new BaseQuestInfoItem("play_games", "Play {0} games", 3, new float[] { 3, 10, 30 }, new QuestReward(QuestRewardType.Gold, 50)),
        new BaseQuestInfoItem("revive", "Revive {0} times", 4, new float[] { 1, 5 }, new QuestReward(QuestRewardType.Gold, 100), new QuestReward(QuestRewardType.Ruby, 1)),
        new BaseQuestInfoItem("combo", "Reach a combo of {0}", 5, new float[] { 10, 20, 50 }, new QuestReward(QuestRewardType.Ruby, 1)),
    };

    Sprite[] icons;
    bool listening;

    void OnEnable()
    {
        // Lives as long as the EventManager (both kept across scenes), so it never unsubscribes.
        if (listening)
            return;
        listening = true;
        EventManager em = EventManager.Instance;
        em.AddListener<OnEnemyDead>(e => Add("kill_zombies", 1));
        em.AddListener<OnPlayerCompleteStage>(e =>
        {
            Add("complete_levels", 1);
            // A level finished without getting hurt counts toward both complete_levels and
            // flawless_levels.
            if (!e.isHurt)
                Add("flawless_levels", 1);
        });
        em.AddListener<OnGamePlayStart>(e => Add("play_games", 1));
        em.AddListener<OnReviveSuccess>(e => Add("revive", 1));
        em.AddListener<OnComboChange>(e =>
        {
            BaseQuestInfoItem q = Get("combo");
            // The combo quest keeps the best combo rather than a sum, because the event fires at
            // every step. Combos reaching 4 and then 12 leave Count at 12, which meets the first
            // target of 10.
            if (e.currentCombo > q.Count)
                q.Count = e.currentCombo;
        });
    }

    BaseQuestInfoItem Get(string id)
    {
        // Find returns null for an id not in the list, so Add's callers must use an existing id.
        return quests.Find(q => q.id == id);
    }

    void Add(string id, float amount)
    {
        Get(id).Count += amount;
    }

    public Sprite GetIcon(int index)
    {
        if (icons == null)
        {
            // The icons are named by index; an index outside the range returns null.
            icons = new Sprite[quests.Count];
            for (int i = 0; i < icons.Length; i++)
                icons[i] = new Sprite { name = "quest_icon_" + i };
        }
        return index >= 0 && index < icons.Length ? icons[index] : null;
    }

    public int GetCompletedQuestCount()
    {
        // Counts the quests whose current target is reached but not yet claimed.
        return quests.FindAll(q => q.IsCompleteCurrentTarget()).Count;
    }

    // Pays the current target's rewards and moves to the next target; null when nothing to claim.
    public OpCoin Claim(BaseQuestInfoItem quest)
    {
        if (!quest.IsCompleteCurrentTarget())
            return null;
        // The rewards are summed by type, and any non-gold reward counts as ruby. The revive quest
        // pays 100 gold and 1 ruby per claim.
        int gold = 0, ruby = 0;
        foreach (QuestReward r in quest.QuestRewards)
        {
            if (r.rewardType == QuestRewardType.Gold)
                gold += r.amount;
            else
                ruby += r.amount;
        }
        OpCoin paid = new OpCoin(gold, ruby);
        MoneySystem.Instance.AddOpCoin(paid);
        // For kill_zombies with Count 12 at Step 0, a claim pays 100 gold. Step becomes 1 with
        // target 50, so claims return null until Count reaches 50.
        quest.Step++;
        return paid;
    }
}
