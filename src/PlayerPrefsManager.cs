/*
 * Wraps Unity PlayerPrefs with fixed keys and defaults for the player's selection, progress,
 * currencies and volumes, plus generic typed accessors. Nothing here calls PlayerPrefs.Save, so
 * writes are left for Unity to persist. Booleans are stored as ints, 1 for true and 0 for false.
 * Per-stage flags build their key from a prefix and the stage number.
 */
using UnityEngine;

// The player's progress and settings, kept in PlayerPrefs.
public static class PlayerPrefsManager
{
    private const string SELECTED_STAGE = "selected_stage";
    private const string SELECTED_LEVEL = "selected_level";
    private const string COMPLETED_STAGE = "completed_stage";
    private const string COMPLETED_LEVEL = "completed_level";
    private const string GOLDS = "golds";
    private const string RUBYS = "rubys";
    private const string MUSIC_VOLUME = "music_volume";
    private const string SOUND_VOLUME = "sound_volume";
    /// <summary>
    /// These two keys are public, so outside code can pass them to the generic accessors.
    /// </summary>
    public const string PASS_INTRO = "pass_intro";
    public const string LAST_FINISHED_LEVEL_INFO = "last_finished_level_info";

    /// <summary>
    /// Selected stage and level default to 1 and completed ones to 0, so a fresh install reads as
    /// stage 1, level 1 selected and nothing completed.
    /// </summary>
    public static int GetSelectedStage() { return PlayerPrefs.GetInt(SELECTED_STAGE, 1); }
    public static void SetSelectedStage(int stage) { PlayerPrefs.SetInt(SELECTED_STAGE, stage); }
    public static int GetSelectedLevel() { return PlayerPrefs.GetInt(SELECTED_LEVEL, 1); }
    public static void SetSelectedLevel(int level) { PlayerPrefs.SetInt(SELECTED_LEVEL, level); }
    public static int GetCompletedStage() { return PlayerPrefs.GetInt(COMPLETED_STAGE, 0); }
    public static void SetCompletedStage(int stage) { PlayerPrefs.SetInt(COMPLETED_STAGE, stage); }
    public static int GetCompletedLevel() { return PlayerPrefs.GetInt(COMPLETED_LEVEL, 0); }
    public static void SetCompletedLevel(int level) { PlayerPrefs.SetInt(COMPLETED_LEVEL, level); }

    public static int GetGolds() { return PlayerPrefs.GetInt(GOLDS, 0); }
    /// <summary>
    /// AddGolds and AddRubys read the stored value and write the sum back. A negative amount lowers
    /// the balance, and the result is not checked against zero.
    /// </summary>
    public static void AddGolds(int amount) { PlayerPrefs.SetInt(GOLDS, GetGolds() + amount); }
    public static int GetRubys() { return PlayerPrefs.GetInt(RUBYS, 0); }
    public static void AddRubys(int amount) { PlayerPrefs.SetInt(RUBYS, GetRubys() + amount); }

    /// <summary>
    /// Both volumes read as 1 until first set.
    /// </summary>
    public static float GetMusicVolume() { return PlayerPrefs.GetFloat(MUSIC_VOLUME, 1); }
    public static void SetMusicVolume(float volume) { PlayerPrefs.SetFloat(MUSIC_VOLUME, volume); }
    public static float GetSoundVolume() { return PlayerPrefs.GetFloat(SOUND_VOLUME, 1); }
    public static void SetSoundVolume(float volume) { PlayerPrefs.SetFloat(SOUND_VOLUME, volume); }

    public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
    /// <summary>
    /// Only a stored 1 reads as true; a missing key or any other value, such as 2, reads as false.
    /// </summary>
    public static bool GetBool(string key) { return PlayerPrefs.GetInt(key, 0) == 1; }
    public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

    // True once the stage's menu has been opened.
    public static bool IsStageFirstTimeOpened(int stage) { return GetBool("stage_opened_" + stage); }
    /// <summary>
    /// Example: stage 3 uses the key stage_opened_3. This setter only ever writes true.
    /// </summary>
    public static void SetStageFirstTimeOpened(int stage) { SetBool("stage_opened_" + stage, true); }

    public static bool IsCanUseMissileSupport() { return GetBool("can_use_missile"); }
    public static void SetCanUseMissileSupportStatus(bool status) { SetBool("can_use_missile", status); }

    public static bool IsPassIntro() { return GetBool(PASS_INTRO); }
    public static void SetIsPassIntro(bool isPass) { SetBool(PASS_INTRO, isPass); }

    /// <summary>
    /// The info is saved as the JsonUtility text of its public fields under
    /// LAST_FINISHED_LEVEL_INFO, replacing any earlier value.
    /// </summary>
    public static void SetLastFinishedLevelInfo(LastFinishedLevelInfo info)
    {
        SetString(LAST_FINISHED_LEVEL_INFO, JsonUtility.ToJson(info));
    }
}
