/// <summary>
/// A dialog that Show opens and a back press closes.
/// </summary>
public class UnlockBonusFeaturesMenu : Dialog<UnlockBonusFeaturesMenu>
{
    public static void Show()
    {
        Open();
    }

    public override void OnBackPressed()
    {
        Close();
    }
}
