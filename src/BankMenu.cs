public class BankMenu : Menu<BankMenu>
{
    // Where the bank was opened from, e.g. "main_menu_topbar_gold". Nothing in the project buys.
    public string source;

    public static void Show(string source)
    {
        Open();
        Instance.source = source;
    }

    public override void OnBackPressed()
    {
        Close();
    }
}
