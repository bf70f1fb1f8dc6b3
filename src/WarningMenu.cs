/*
 * Show opens the dialog only when it is not already showing, so a repeated warning just replaces
 * the text. Hide closes the dialog only if it is open.
 */
using TMPro;
using UnityEngine;

public class WarningMenu : Dialog<WarningMenu>
{
    public TextMeshProUGUI textWarning;

    public static void Show(string message, WarningType type)
    {
        if (Instance == null || !Instance.gameObject.activeSelf)
        {
            Open();
        }
        Instance.textWarning.text = message;
    }

    public static void Hide()
    {
        if (Instance != null && Instance.gameObject.activeSelf)
        {
            Close();
        }
    }

    // The warning is not the player's to dismiss.
    public override void OnBackPressed()
    {
    }
}
