/*
 * Drives the MainMenu scene: its top bar, screens, back key, the routing of intents coming back
 * from gameplay, and the daily bonus. Values set through PlayerPrefsManager before a Load decide
 * what the menu shows, so each case sets them first and reloads when it needs new state. Back
 * presses Escape for one frame. It closes the topmost screen, and on the bare menu it opens the
 * exit prompt.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Finds a child by name under root and fires its Button, so a missing child makes Find return
    /// null and the call throw.
    /// </summary>
    static void Tap(Component root, string name) { root.transform.Find(name).GetComponent<Button>().onClick.Invoke(); }

    // Top bar, bank gate, settings, refresh on visible, invisible event, screens, back key
    [Fact]
    public void MainMenuButtons()
    {
        MoneySystem.Instance.AddGolds(120);
        MoneySystem.Instance.AddRubys(7);
        Load("MainMenu");
        MainMenu m = MainMenu.Instance;
        TopBarMenu top = m.topBarMenu;
        Assert.Equal(("120", "7"), (top.textGold.text, top.textRuby.text));
        // With no completed level, the quest and infinity panels stay hidden.
        Assert.False(Shown(m.questPanel) || Shown(m.infinityPanel));
        top.buttonGold.onClick.Invoke();
        top.buttonRuby.onClick.Invoke();
        // The bank is gated at this point, so neither top-bar button opens it.
        Assert.False(Shown(BankMenu.Instance));
        int hidden = 0;
        EventManager.Instance.AddListener<OnMainMenuInvisible>(e => hidden++);
        // The left button opens settings and raises OnMainMenuInvisible exactly once.
        top.buttonLeft.onClick.Invoke();
        Assert.True(Shown(SettingMenu.Instance));
        Assert.Equal(1, hidden);
        MoneySystem.Instance.AddGolds(5);
        PlayerPrefsManager.SetCompletedLevel(1);
        PlayerPrefsManager.SetInt("first_time_purchase", 1);
        // Back closes settings and the menu refreshes on becoming visible. It shows 125 gold and,
        // now that level 1 is done, both panels. The purchase flag of 1 hides
        // FirstTimePurchasePanel.
        Back();
        Assert.Equal("125", top.textGold.text);
        Assert.True(Shown(m.questPanel) && Shown(m.infinityPanel));
        Assert.False(Shown(m.GetComponentInChildren<FirstTimePurchasePanel>()));
        Tap(m, "ButtonStage1");
        Back();
        // The bank now opens and records which top-bar button opened it as its source.
        top.buttonRuby.onClick.Invoke();
        Assert.Equal("main_menu_topbar_ruby", BankMenu.Instance.source);
        top.buttonGold.onClick.Invoke();
        Assert.Equal("main_menu_topbar_gold", BankMenu.Instance.source);
        Back();
        Tap(m, "ButtonShop");
        // The shop button opens EquipMenu on its shop panel.
        Assert.True(Shown(EquipMenu.Instance) && EquipMenu.Instance.shopPanel.activeSelf && !EquipMenu.Instance.equipPanel.activeSelf);
        Tap(m, "ButtonEquip");
        // The equip button opens the same menu with the equip panel and Play button instead.
        Assert.True(Shown(EquipMenu.Instance.buttonPlay) && !EquipMenu.Instance.shopPanel.activeSelf);
        Back();
        Tap(m, "ButtonCinema");
        Assert.True(Shown(Cinema.Instance));
        Back();
        Tap(m.questPanel, "ButtonQuest");
        Assert.True(Shown(QuestMenu.Instance));
        Back();
        // With every screen closed, Back opens ExitMenu, and one more Back closes it.
        Back();
        Assert.True(Shown(ExitMenu.Instance));
        Back();
        Assert.True(!Shown(ExitMenu.Instance) && Shown(m));
    }

    // Stage -> levels per IsLevelUnlocked with stars -> equip -> Play loads GamePlay
    [Fact]
    public void StageEquipPlay()
    {
        // Completing level 2 unlocks 1-1 to 1-3, but not 1-4 or stage 2.
        PlayerPrefsManager.SetCompletedLevel(2);
        // Reading back the stars shows that the last argument is stars. The 2-1 record does not
        // unlock 2-1, and 1-2 holds 3 stars.
        LevelManager.Instance.SaveLevel(2, 1, 900, 0, 0, 2);
        LevelManager.Instance.SaveLevel(1, 2, 500, 10, 0, 3);
        Load("MainMenu");
        Tap(MainMenu.Instance, "ButtonStage2");
        // Opening stage 2 selects it, but its first level button is not interactable.
        Assert.Equal((2, 2, false), (PlayerPrefsManager.GetSelectedStage(), StageMenu.Instance.stage, StageMenu.Instance.levelButtons[0].interactable));
        Tap(MainMenu.Instance, "ButtonStage1");
        StageMenu s = StageMenu.Instance;
        Assert.True(Shown(s) && PlayerPrefsManager.IsStageFirstTimeOpened(1));
        Assert.Equal(new[] { true, true, true, false }, Array.ConvertAll(s.levelButtons[..4], b => b.interactable));
        // Levels without a record show "0", and 1-2 shows the 3 stars saved above.
        Assert.Equal(new[] { "0", "3", "0" }, Array.ConvertAll(s.levelStars[..3], t => t.text));
        // The locked level 4 button opens nothing.
        s.levelButtons[3].onClick.Invoke();
        Assert.False(Shown(EquipMenu.Instance));
        s.levelButtons[2].onClick.Invoke();
        // Pressing the button for 1-3 opens equip on it and stores 3 as the selected level.
        Assert.Equal((1, 3), (EquipMenu.Instance.stage, EquipMenu.Instance.level));
        Assert.Equal(3, PlayerPrefsManager.GetSelectedLevel());
        EquipMenu.Instance.buttonPlay.onClick.Invoke();
        // One frame after Play, GamePlay is the active scene.
        EngineLoop.Step();
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    // The intent from the gameplay side routes the main menu
    [Fact]
    public void ReturnRouting()
    {
        // Stores completed and selected stage and level, then loads MainMenu with open_menu and an
        // optional next_level extra. It reports whether a stage or equip menu ended up shown.
        Func<int, int, int, int, string, bool, bool> back = (cs, cl, ss, sl, menu, next) =>
        {
            PlayerPrefsManager.SetCompletedStage(cs);
            PlayerPrefsManager.SetCompletedLevel(cl);
            PlayerPrefsManager.SetSelectedStage(ss);
            PlayerPrefsManager.SetSelectedLevel(sl);
            Intent intent = new Intent("MainMenu").PutExtra("open_menu", menu);
            SceneLoader.Load(next ? intent.PutExtra("next_level", "true") : intent);
            EngineLoop.Run(0.1f);
            return Shown(StageMenu.Instance) || Shown(EquipMenu.Instance);
        };
        // "Stage" opens StageMenu on the selected stage, 2.
        Assert.True(back(0, 3, 2, 4, "Stage", false) && StageMenu.Instance.stage == 2);
        Assert.True(back(0, 3, 2, 4, "Equip", false) && EquipMenu.Instance.level == 4);
        // With next_level, the selected level 3 advances to 4.
        Assert.True(back(0, 3, 1, 3, "Equip", true) && EquipMenu.Instance.level == 4);
        // Advancing past level 10 of stage 1 lands on stage 2, level 1.
        Assert.True(back(1, 2, 1, 10, "Equip", true));
        Assert.Equal((2, 1), (EquipMenu.Instance.stage, EquipMenu.Instance.level));
        // With the completed level at 0, the same request opens neither menu.
        Assert.False(back(1, 0, 1, 10, "Equip", true));
        // The first next_level from 1-1 shows UnlockBonusFeaturesMenu instead of equip.
        Assert.False(back(0, 1, 1, 1, "Equip", true));
        Assert.True(Shown(UnlockBonusFeaturesMenu.Instance));
        // Repeating the request opens equip on level 2, and the bonus menu does not come back.
        Assert.True(back(0, 1, 1, 1, "Equip", true) && EquipMenu.Instance.level == 2);
        Assert.False(Shown(UnlockBonusFeaturesMenu.Instance));
        // An intent addressed to GamePlay does not route the menu when MainMenu is loaded.
        SceneLoader.PutExtras(new Intent("GamePlay").PutExtra("open_menu", "Stage"));
        Load("MainMenu");
        Assert.False(Shown(StageMenu.Instance));
    }

    // Daily bonus hidden for a new player; once a day after 0.5 s; claim pays the day's reward once; map menu button
    [Fact]
    public void DailyBonus()
    {
        // A new player gets neither the daily bonus panel nor the menu.
        Load("MainMenu", 1);
        Assert.True(UnityEngine.Object.FindObjectOfType<DailyBonusPanel>() == null && !Shown(DailyBonusMenu.Instance));
        PlayerPrefsManager.SetCompletedLevel(1);
        // With a level completed, the menu is still closed at 0.45 s and open by 0.55 s.
        Load("MainMenu", 0.45f);
        Assert.False(Shown(DailyBonusMenu.Instance));
        EngineLoop.Run(0.1f);
        DailyBonusMenu d = DailyBonusMenu.Instance;
        Assert.True(Shown(d) && Shown(MainMenu.Instance));
        // The automatic popup reports the auto_claim referrer, count 0 and isFirst.
        Assert.Equal(("auto_claim", 0, true), (d.referrer, d.count, d.isFirst));
        Assert.Equal("100 gold, 0 rubies", d.textReward.text);
        Tap(d, "ButtonClaim");
        Assert.False(Shown(d));
        // Claiming stores today's date as MMddyyyy and pays the 100 gold.
        Assert.Equal((DateTime.Now.ToString("MMddyyyy"), 100), (PlayerPrefsManager.GetString("daily_bonus_day"), MoneySystem.Instance.GetCurrentGolds()));
        Load("MainMenu", 1);
        Assert.False(Shown(DailyBonusMenu.Instance));
        // On the same day the popup does not open by itself, but the panel's button still opens it
        // from the map.
        Tap(UnityEngine.Object.FindObjectOfType<DailyBonusPanel>(), "Button");
        EngineLoop.Run(0.5f);
        d = DailyBonusMenu.Instance;
        Assert.Equal(("map_menu", 1, false), (d.referrer, d.count, d.isFirst));
        Tap(d, "ButtonClaim");
        // A second claim on the same day pays nothing: gold stays 100 and the stored count stays
        // 1.
        Assert.Equal((false, 100, 1), (Shown(d), MoneySystem.Instance.GetCurrentGolds(), PlayerPrefsManager.GetInt("daily_bonus")));
        // a later day, the fifth claim: the last entry's reward
        PlayerPrefsManager.SetString("daily_bonus_day", "01012026");
        PlayerPrefsManager.SetInt("daily_bonus", 4);
        Load("MainMenu", 1);
        Tap(DailyBonusMenu.Instance, "ButtonClaim");
        // The fifth claim pays 500 gold and 5 rubies on top of the earlier 100 gold, and the count
        // becomes 5.
        Assert.Equal((600, 5, 5), (MoneySystem.Instance.GetCurrentGolds(), MoneySystem.Instance.GetCurrentRubys(), PlayerPrefsManager.GetInt("daily_bonus")));
    }
}
