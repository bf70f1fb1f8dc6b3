/*
 * Checks LevelManager's saved records and level progress, and MoneySystem's wallet. It calls their
 * methods directly on a fresh engine, without loading a scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RecordsTests : GameTest
{
    // Records as one JSON, kept only when better, best score and stars kept
    [Fact]
    public void LevelRecords()
    {
        LevelManager lm = LevelManager.Instance;
        Assert.Null(lm.GetLevelData(1, 2));
        // The read-back shows the argument order: stage, level, score, golds, rubys, stars.
        lm.SaveIfNewRecord(1, 2, 500, 10, 1, 2);
        lm.SaveIfNewRecord(2, 1, 100, 5, 0, 1);
        lm.SaveIfNewRecord(1, 2, 400, 20, 2, 2);
        lm.SaveIfNewRecord(1, 2, 400, 30, 3, 3);
        LevelData d = lm.GetLevelData(1, 2);
        // The score keeps its best, 500, over the later 400. Golds and rubys end at the third
        // call's 30 and 3, but each value was also larger than the one before, so this does not
        // show whether they keep the latest or the largest.
        Assert.Equal((500, 30, 3, 3), (d.score, d.golds, d.rubys, d.stars));
        lm.SaveIfNewRecord(1, 2, 600, 40, 4, 1);
        d = lm.GetLevelData(1, 2);
        // The stars stay at 3 despite a later 1, while score, golds and rubys take the new higher
        // values.
        Assert.Equal((600, 40, 4, 3), (d.score, d.golds, d.rubys, d.stars));
        Assert.Equal(100, lm.GetLevelData(2, 1).score);
        // Both stages' records sit in a single STAGE_DATA JSON, one entry per stage.
        Assert.Equal(2, JsonUtility.FromJson<StageDataCollection>(PlayerPrefs.GetString("STAGE_DATA")).stageData.Count);
    }

    // Completing levels and stages, replays, unlocked levels, next open level
    [Fact]
    public void LevelProgress()
    {
        LevelManager lm = LevelManager.Instance;
        Assert.True(lm.IsLevelUnlocked(1, 1) && !lm.IsLevelUnlocked(1, 2));
        // Replaying level 1 after level 2 does not lower the completed level.
        foreach (int level in new[] { 1, 2, 1 })
        {
            PlayerPrefsManager.SetSelectedLevel(level);
            lm.SaveLevelCompleted();
        }
        Assert.Equal((0, 2), (PlayerPrefsManager.GetCompletedStage(), PlayerPrefsManager.GetCompletedLevel()));
        Assert.True(lm.IsLevelUnlocked(1, 3) && !lm.IsLevelUnlocked(1, 4) && !lm.IsLevelUnlocked(2, 1));
        // The result is a stage and level pair: 1-3 comes after 1-2, and 2-1 after 1-3.
        Assert.Equal(new[] { 1, 3 }, lm.NextOpenLevel(1, 2));
        Assert.Equal(new[] { 2, 1 }, lm.NextOpenLevel(1, 3));
        // Completing level 10 rolls progress over to completed stage 1, level 0.
        PlayerPrefsManager.SetSelectedLevel(10);
        lm.SaveLevelCompleted();
        Assert.Equal((1, 0), (PlayerPrefsManager.GetCompletedStage(), PlayerPrefsManager.GetCompletedLevel()));
        PlayerPrefsManager.SetSelectedLevel(5);
        // Replaying level 5 afterwards leaves the completed level at 0.
        lm.SaveLevelCompleted();
        Assert.Equal(0, PlayerPrefsManager.GetCompletedLevel());
        Assert.True(lm.IsLevelUnlocked(1, 9) && lm.IsLevelUnlocked(2, 1) && !lm.IsLevelUnlocked(2, 2) && !lm.IsLevelUnlocked(3, 1));
    }

    // Wallet adds, withdraws, not enough, whole balance, both-or-nothing, no amounts <= 0
    [Fact]
    public void Wallet()
    {
        MoneySystem ms = MoneySystem.Instance;
        List<int> status = new List<int>();
        ms.AddGolds(100);
        ms.AddRubys(5);
        // A status of 1 means refused and 0 means paid. Asking for 101 gold or 6 rubies is refused
        // and leaves the balances unchanged.
        ms.WithdrawGolds(101, r => status.Add(r.status));
        ms.WithdrawRubys(6, r => status.Add(r.status));
        Assert.Equal((100, 5), (ms.GetCurrentGolds(), ms.GetCurrentRubys()));
        ms.WithdrawGolds(100, r => status.Add(r.status));
        ms.WithdrawRubys(2, r => status.Add(r.status));
        Assert.Equal((0, 3), (ms.GetCurrentGolds(), ms.GetCurrentRubys()));
        ms.AddOpCoin(new OpCoin(50, 0));
        // The negative gold is not applied, but the 2 rubies are: 50 gold and 3 + 2 = 5 rubies.
        ms.AddOpCoin(new OpCoin(-5, 2));
        Assert.Equal((50, 5), (ms.GetCurrentGolds(), ms.GetCurrentRubys()));
        ms.WithdrawOpCoin(new OpCoin(10, 6), r => status.Add(r.status));
        // If either part is short, nothing is withdrawn: 6 rubies out of 5, or 51 gold out of 50.
        ms.WithdrawOpCoin(new OpCoin(51, 1), r => status.Add(r.status));
        Assert.Equal((50, 5), (ms.GetCurrentGolds(), ms.GetCurrentRubys()));
        // Withdrawing exactly the whole balance succeeds and leaves both at 0.
        ms.WithdrawOpCoin(new OpCoin(50, 5), r => status.Add(r.status));
        Assert.Equal((0, 0), (ms.GetCurrentGolds(), ms.GetCurrentRubys()));
        Assert.Equal(new[] { 1, 1, 0, 0, 1, 1, 0 }, status);
    }
}
