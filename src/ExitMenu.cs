using UnityEngine;

public class ExitMenu : Dialog<ExitMenu>
{
    public static void Show()
    {
        Open();
    }

    // The player quitting the app; the host owns the process, so it is only logged.
    public void OnYesClick()
    {
        Debug.Log("Application.Quit");
        Close();
    }

    public override void OnBackPressed()
    {
        Close();
    }
}
