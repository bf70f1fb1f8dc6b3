using TMPro;
using UnityEngine;

public class WarningMenu : Dialog<WarningMenu>
{
    public TextMeshProUGUI textWarning;

    [Header("Colors")]
    public Color normalColor = Color.white;
    public Color dangerColor = new Color(1, 0, 0, 1);

    public static void Show(string message, WarningType type)
    {
        if (Instance == null || !Instance.gameObject.activeSelf)
        {
            Open();
        }
        Instance.textWarning.text = message;
        Instance.textWarning.color = type == WarningType.Danger ? Instance.dangerColor : Instance.normalColor;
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
