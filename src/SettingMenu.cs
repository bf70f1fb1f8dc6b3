/// <summary>
/// A menu that closes itself on a back press.
/// </summary>
public class SettingMenu : SimpleMenu<SettingMenu>
{
    public override void OnBackPressed()
    {
        Close();
    }
}
