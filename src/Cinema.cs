/// <summary>
/// A simple menu that closes itself when back is pressed.
/// </summary>
public class Cinema : SimpleMenu<Cinema>
{
    public override void OnBackPressed()
    {
        Close();
    }
}
