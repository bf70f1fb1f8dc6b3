/*
 * On main menu start, logs a show event and reads the intent handed over by the scene loader. When
 * the intent targets the current scene, a next-level request may advance the selected level, then
 * the stage or equip menu named by open_menu opens. Two early-progress cases return before any
 * menu opens: completed stages with a completed level of zero, and stage zero with level one,
 * which shows the bonus-features unlock once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
public class MainMenuIntentHandler : MonoBehaviour {
	void Start () {
        try
        {
            // Tracking failures are swallowed so the intent handling below still runs.
            SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(FireBaseEvent.EVENT_SHOW_MAINMENU);
        }
        catch (Exception) { }

        // check intent sent from game play scene
        Intent intent = SceneLoader.GetExtras();
        if (intent != null) {
            if (SceneManager.GetActiveScene().name.Equals(intent.SceneName))
            {
                var menuName = intent.GetString("open_menu");
                var isNextLevel = intent.GetString("next_level");
                if ("true".Equals(isNextLevel))
                {
                    if (PlayerPrefsManager.GetCompletedStage() > 0 && PlayerPrefsManager.GetCompletedLevel() == 0)
                        return;
                    else if (PlayerPrefsManager.GetCompletedStage() == 0 && PlayerPrefsManager.GetCompletedLevel() == 1 && PlayerPrefs.GetInt("show_unlock_bonus_features", 0) == 0)
                    {
                        //Show unlock bonus features
                        UnlockBonusFeaturesMenu.Show();
                        // The flag makes the unlock menu a one-time show.
                        PlayerPrefs.SetInt("show_unlock_bonus_features", 1);
                        return;
                    }
                    SetNextLevel();
                }
                switch (menuName)
                {
                    case "Stage":
                        var stage = PlayerPrefsManager.GetSelectedStage();
                        StageMenu.Show(stage);
                        break;
                    case "Equip":
                        EquipMenu.ShowEquip(PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel());
                        break;
                }
            }
        }
    }

    private void SetNextLevel()
    {
        var stage = PlayerPrefsManager.GetSelectedStage();
        var level = PlayerPrefsManager.GetSelectedLevel();
        // levelOfStages is zero-based while stages start at 1; e.g. stage 2 at level 10 of 10
        // becomes stage 3, level 1, while level 4 becomes level 5.
        if (level >= GameConfig.Instance.levelOfStages[stage - 1])
        {
            //increase stage getting max level
            PlayerPrefsManager.SetSelectedStage(stage + 1);
            //reset level to 1
            PlayerPrefsManager.SetSelectedLevel(1);
        }
        else
        {
            //increase level
            PlayerPrefsManager.SetSelectedLevel(level + 1);
        }
    }
}
