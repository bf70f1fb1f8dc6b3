// Analytics event names.
public static class FireBaseEvent
{
    public const string EVENT_PLAYER_REVIVED = "player_revived";
    /// <summary>
    /// A composite format string: string.Format fills the {0} and {1} items, so the final event
    /// name varies per call.
    /// </summary>
    public const string EVENT_ADS_START_FINISH_LEVEL = "ads_start_finish_level_{0}_{1}";
    /// <summary>
    /// Takes three format items, {0} to {2}.
    /// </summary>
    public const string EVENT_ADS_DONE_FINISH_LEVEL = "ads_done_finish_level_{0}_{1}_{2}";
    public const string EVENT_ADS_SHOW_FINISH_LEVEL = "ads_show_finish_level";
    public const string EVENT_INTRO_START = "intro_start";
    public const string EVENT_OPEN_MAIN_MENU = "open_main_menu";
    public const string EVENT_SHOW_MAINMENU = "show_main_menu";
    public const string EVENT_PAUSE = "pause";
}
