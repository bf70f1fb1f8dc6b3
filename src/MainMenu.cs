/*
 * Main menu screen that wires its top bar buttons, sends button clicks to other menus, and
 * refreshes its child panels each time it becomes visible. Start assigns the top bar's left, ruby
 * and gold actions and logs a menu-open event; becoming visible refreshes the bar, purchase panel,
 * quest panel and gauntlet button and raises a global visibility event. Ruby and gold clicks open
 * the bank only when the stage 1 first-time-opened check passes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : SimpleMenu<MainMenu> {

    public TopBarMenu topBarMenu;

    [SerializeField]
    FirstTimePurchasePanel firstTimePurchasePanel;

    public QuestPanel questPanel;
    public ButtonGauntletStatus infinityPanel;

    /// <summary>
    /// Found once in Start by a scene search; it stays null if no such object exists.
    /// </summary>
    MapMenuSocial mapMenuSocial;
    void Start()
    {
        topBarMenu.BtnLeftAction = OnSettingButtonClick;
        topBarMenu.BtnRubyAction = OnRubyButtonClick;
        topBarMenu.BtnGoldAction = OnGoldButtonClick;
        SingletonDontDestroyMono<OneTracker>.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_MAIN_MENU);

        mapMenuSocial = FindObjectOfType<MapMenuSocial>();
    }

    public override void OnMenuBecameVisible()
    {
        base.OnMenuBecameVisible();
        topBarMenu.Refresh();
        firstTimePurchasePanel.Check();

        GlobalEventsTrigger.TriggerEventOnMainMenuVisible();

        questPanel.OnBecameVisible();
        infinityPanel.OnBecameVisible();
    }

    public override void OnMenuBecameInvisible()
    {
        base.OnMenuBecameInvisible();
        EventManager.Instance.TriggerEvent(new OnMainMenuInvisible());
    }

    #region Button Stage
    public void OnStageButtonClick(int stage)
    {
        // Stores the stage as selected before opening its menu, so later reads of the selected
        // stage see this one.
        PlayerPrefsManager.SetSelectedStage(stage);
        StageMenu.Show(stage);
    }
    #endregion

    #region Button Shop
    public void OnShopButtonClick()
    {
        EquipMenu.ShowShop();
    }
    #endregion

    #region Button Cinema
    public void OnCinemaButtonClick()
    {
        Cinema.Show();
    }
    #endregion

    #region Button Equip
    public void OnEquipButtonClick()
    {
        EquipMenu.ShowEquip();
    }
    #endregion

    #region Button Ruby
    public void OnRubyButtonClick()
    {
        if (PlayerPrefsManager.IsStageFirstTimeOpened(1))
            BankMenu.Show("main_menu_topbar_ruby");
    }
    #endregion

    #region Button Gold
    public void OnGoldButtonClick()
    {
        if (PlayerPrefsManager.IsStageFirstTimeOpened(1))
            BankMenu.Show("main_menu_topbar_gold");
    }
    #endregion

    #region Button Quest
    public void OnQuestButtonClick()
    {
        QuestMenu.Show();
    }
    #endregion

    #region Button Setting
    public void OnSettingButtonClick()
    {
        SettingMenu.Show();
    }
    #endregion

    #region back key pressed
    /// <summary>
    /// Back on the main menu opens the exit dialog instead of closing this menu.
    /// </summary>
    public override void OnBackPressed()
    {
        ExitMenu.Show();
    }
    #endregion

    public Button GetBtnStage1()
    {
        // Returns the top bar's left button, which Start wires to the settings action.
        return topBarMenu.buttonLeft.GetComponent<Button>();
    }

    public void OpenQuestMenu()
    {
        QuestMenu.Show();
    }
}
