/*
 * The menu shown before a level, with shop and equip tabs that show one panel and hide the other.
 * ShowEquip saves the stage and level to PlayerPrefs before opening, then fills the level label.
 * Play loads the GamePlay scene without passing a stage or level.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipMenu : Menu<EquipMenu>
{
    [Header("Tabs")]
    public GameObject shopPanel;
    public GameObject equipPanel;

    [Header("Play")]
    public Button buttonPlay;
    public TextMeshProUGUI textLevel;

    public int stage;
    public int level;

    public static void ShowShop()
    {
        Open();
        Instance.SetTab(true);
    }

    public static void ShowEquip()
    {
        // Reopens the stage and level saved by the last ShowEquip.
        ShowEquip(PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel());
    }

    public static void ShowEquip(int stage, int level)
    {
        PlayerPrefsManager.SetSelectedStage(stage);
        PlayerPrefsManager.SetSelectedLevel(level);
        Open();
        Instance.stage = stage;
        Instance.level = level;
        // Stage 1, level 2 shows "STAGE 1 - LEVEL 2".
        Instance.textLevel.text = "STAGE " + stage + " - LEVEL " + level;
        Instance.SetTab(false);
    }

    void SetTab(bool shop)
    {
        shopPanel.SetActive(shop);
        equipPanel.SetActive(!shop);
    }

    // Plays the selected stage and level.
    public void Play()
    {
        SceneLoader.Load(new Intent("GamePlay"), true);
    }

    public override void OnBackPressed()
    {
        Close();
    }
}
