/*
 * Persists per-level best results as a single JSON string under the key "STAGE_DATA". The data
 * holds stages, each stage holds levels, and both are matched by their index field. Every write
 * reads and parses the whole collection, replaces the entry with the same index or appends a new
 * one, and writes everything back. Objects returned by the getters are therefore freshly parsed
 * copies, and changing them has no effect until they are passed to a save method. Unlock progress
 * is tracked separately as a completed stage and a completed level in player prefs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelData
{
    public int index;
    public int score;
    public int golds;
    public int rubys;
    public int stars;
}

[System.Serializable]
public class StageData
{
    public int index;
    public List<LevelData> levelData = new List<LevelData>();
}

[System.Serializable]
public class StageDataCollection
{
    public List<StageData> stageData = new List<StageData>();
}

public class LevelManager
{
    /// <summary>
    /// A lazily created plain singleton, not a scene component.
    /// </summary>
    private static LevelManager _instance;

    public static LevelManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelManager();
            }
            return _instance;
        }
    }

    public void SaveAllStageData(StageDataCollection data)
    {
        // Null or empty collections are never written, so this method cannot clear stored data.
        if (data == null || data.stageData.Count <= 0) return;
        string jsonData = JsonUtility.ToJson(data);
        PlayerPrefsManager.SetString("STAGE_DATA", jsonData);
    }

    public void SaveStageData(StageData data)
    {
        if (data == null) return;

        StageDataCollection collection = GetAllStageData();

        if (collection != null && collection.stageData.Count > 0)
        {
            for (int i = 0; i < collection.stageData.Count; i++)
            {
                if (collection.stageData[i].index == data.index)
                {
                    // Replacing in place keeps the stage's position in the list. An index with no
                    // match is appended at the end.
                    collection.stageData[i] = data;
                    SaveAllStageData(collection);
                    return;
                }
            }
        }

        if (collection == null)
        {
            collection = new StageDataCollection();
        }

        collection.stageData.Add(data);
        SaveAllStageData(collection);
    }

    public void SaveLevelData(int stage, LevelData data)
    {
        if (data == null) return;

        StageData stageData = GetStageData(stage);

        if (stageData != null && stageData.levelData != null && stageData.levelData.Count > 0)
        {
            for (int i = 0; i < stageData.levelData.Count; i++)
            {
                if (stageData.levelData[i].index == data.index)
                {
                    stageData.levelData[i] = data;
                    SaveStageData(stageData);
                    return;
                }
            }
        }

        if (stageData == null)
        {
            stageData = new StageData();
        }

        if (stageData.levelData == null)
        {
            stageData.levelData = new List<LevelData>();
        }

        // Setting the index makes a newly created stage save under the requested stage number.
        stageData.index = stage;
        stageData.levelData.Add(data);
        SaveStageData(stageData);
    }

    public void SaveLevel(int stage, int level, int score, int golds, int rubys, int stars)
    {
        LevelData levelData = new LevelData()
        {
            index = level,
            score = score,
            golds = golds,
            rubys = rubys,
            stars = stars
        };

        SaveLevelData(stage, levelData);
    }

    public bool IsNewRecord(int stage, int level, int score, int stars)
    {
        LevelData levelSaved = GetLevelData(stage, level);

        if (levelSaved == null) return true;

        // Either a higher score or more stars counts as a record. Example: with 500 points and 3
        // stars saved, a new 400 with 3 stars is not a record, but 600 with 2 stars is.
        if (score > levelSaved.score || stars > levelSaved.stars)
            return true;

        return false;
    }

    public bool IsNewRecord(int stage, int level, int stars)
    {
        LevelData levelSaved = GetLevelData(stage, level);

        if (levelSaved == null) return true;

        if (stars > levelSaved.stars)
            return true;

        return false;
    }

    public void SaveIfNewRecord(int stage, int level, int score, int golds, int rubys, int stars)
    {
        if (IsNewRecord(stage, level, score, stars))
        {
            SaveNewRecord(stage, level, score, golds, rubys, stars);
        }
    }

    public void SaveNewRecord(int stage, int level, int score, int golds, int rubys, int stars)
    {
        LevelData oldData = GetLevelData(stage, level);

        // Score and stars each keep the larger of the old and new values, while golds and rubys
        // take the new run's values. Example: a saved 500 with 3 stars plus a new 700 with 2 stars
        // stores 700 with 3 stars.
        LevelData newData = new LevelData()
        {
            index = level,
            score = oldData != null && oldData.score > score ? oldData.score : score,
            golds = golds,
            rubys = rubys,
            stars = oldData != null && oldData.stars > stars ? oldData.stars : stars
        };

        SaveLevelData(stage, newData);
    }

    public StageDataCollection GetAllStageData()
    {
        string jsonData = PlayerPrefsManager.GetString("STAGE_DATA", string.Empty);

        // Null from here means either nothing was saved or the saved list is empty. Callers treat
        // both cases as no data.
        if (TextUtil.Empty(jsonData))
            return null;

        StageDataCollection stageDataList = JsonUtility.FromJson<StageDataCollection>(jsonData);

        if (stageDataList != null && stageDataList.stageData != null && stageDataList.stageData.Count > 0)
            return stageDataList;

        return null;
    }

    public StageData GetStageData(int stage)
    {
        StageDataCollection dataList = GetAllStageData();

        if (dataList != null && dataList.stageData.Count > 0)
        {
            for (int i = 0; i < dataList.stageData.Count; i++)
            {
                if (dataList.stageData[i].index == stage)
                {
                    return dataList.stageData[i];
                }
            }
        }

        return null;
    }

    public LevelData GetLevelData(int stage, int level)
    {
        StageData stageData = GetStageData(stage);

        if (stageData == null) return null;

        if (stageData.levelData != null && stageData.levelData.Count > 0)
        {
            for (int i = 0; i < stageData.levelData.Count; i++)
            {
                if (stageData.levelData[i].index == level)
                {
                    return stageData.levelData[i];
                }
            }
        }

        return null;
    }

    public LevelData GetLevelData(StageData stageData, int level)
    {
        // Runs the same search as the stage-number overload, but on a StageData already in hand,
        // without reading prefs again.
        if (stageData == null) return null;

        if (stageData.levelData != null && stageData.levelData.Count > 0)
        {
            for (int i = 0; i < stageData.levelData.Count; i++)
            {
                if (stageData.levelData[i].index == level)
                {
                    return stageData.levelData[i];
                }
            }
        }

        return null;
    }

    public void SaveLevelCompleted()
    {
        int COMPLETED_STAGE = PlayerPrefsManager.GetCompletedStage();
        int SELECTED_STAGE = PlayerPrefsManager.GetSelectedStage();
        int SELECTED_LEVEL = PlayerPrefsManager.GetSelectedLevel();
        int COMPLETED_LEVEL = PlayerPrefsManager.GetCompletedLevel();

        // Returns without change unless the selected stage is beyond the completed one and the
        // selected level is beyond the completed level. Example: with completed stage 1 and level
        // 0, selecting stage 2 level 1 stores completed level 1. If levelOfStages[1] is 1 or less,
        // stage 2 then becomes completed and the completed level resets to 0.
        if (SELECTED_STAGE <= COMPLETED_STAGE) return;
        if (SELECTED_LEVEL <= COMPLETED_LEVEL) return;
        if (SELECTED_LEVEL > COMPLETED_LEVEL)
        {
            PlayerPrefsManager.SetCompletedLevel(SELECTED_LEVEL);
        }

        // Stages are numbered from 1, hence the -1 when indexing levelOfStages.
        if (SELECTED_LEVEL >= GameConfig.Instance.levelOfStages[SELECTED_STAGE - 1])
        {
            PlayerPrefsManager.SetCompletedStage(SELECTED_STAGE);
            PlayerPrefsManager.SetCompletedLevel(0);
        }
    }

    public bool IsLevelUnlocked(int stage, int level)
    {
        int COMPLETED_STAGE = PlayerPrefsManager.GetCompletedStage();
        int COMPLETED_LEVEL = PlayerPrefsManager.GetCompletedLevel();
        // Stage 1 level 1 is always open, and a completed stage opens all its levels. The next
        // stage opens levels up to the completed level plus one. Example: with stage 1 completed
        // and completed level 2, stage 2 levels 1 to 3 are open.
        if (stage == 1 && level == 1) return true;

        if (stage <= COMPLETED_STAGE)
        {
            return true;
        }
        else
        {
            if ((COMPLETED_STAGE + 1) == stage && level <= (COMPLETED_LEVEL + 1)) return true;
        }

        return false;
    }

    public int[] NextOpenLevel(int stage, int level)
    {
        // Falls back to level 1 of the next stage without checking whether that stage is unlocked.
        if (IsLevelUnlocked(stage, level + 1))
        {
            return new int[] { stage, level + 1 };
        }

        return new int[] { stage + 1, 1 };
    }
}
