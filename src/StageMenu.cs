/*
 * Show marks the stage as opened, opens the menu and fills it with one button per level the config
 * gives that stage. Each button is enabled only if its level is unlocked and is labelled with its
 * stars. A click on an unlocked level stores that level and opens the equip menu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StageMenu : Menu<StageMenu>
{
    [Header("Levels")]
    public Button[] levelButtons;
    public TextMeshProUGUI[] levelStars;
    public TextMeshProUGUI textStage;

    public int stage;

    public static void Show(int stage)
    {
        PlayerPrefsManager.SetStageFirstTimeOpened(stage);
        Open();
        Instance.Refresh(stage);
    }

    void Refresh(int stage)
    {
        this.stage = stage;
        textStage.text = "STAGE " + stage;
        int[] levels = GameConfig.Instance.levelOfStages;
        // Stages count from 1. A stage outside the config gets zero levels and hides every button,
        // for example stage 3 when only two stages are configured.
        int count = stage >= 1 && stage <= levels.Length ? levels[stage - 1] : 0;
        for (int i = 0; i < levelButtons.Length; i++)
        {
            int level = i + 1;
            levelButtons[i].gameObject.SetActive(level <= count);
            levelButtons[i].interactable = LevelManager.Instance.IsLevelUnlocked(stage, level);
            LevelData data = LevelManager.Instance.GetLevelData(stage, level);
            levelStars[i].text = (data != null ? data.stars : 0).ToString();
        }
    }

    public void OnLevelButtonClick(int level)
    {
        if (!LevelManager.Instance.IsLevelUnlocked(stage, level))
            return;
        PlayerPrefsManager.SetSelectedLevel(level);
        EquipMenu.ShowEquip(stage, level);
    }

    public override void OnBackPressed()
    {
        Close();
    }
}
