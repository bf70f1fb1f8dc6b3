/*
 * Shows a message dialog, optionally closing it after a delay. The isShow flag keeps a repeated
 * Show from reopening an open dialog, so a new message only replaces the text.
 */
using UnityEngine;
using DG.Tweening;

public class NotificationMenu : Dialog<NotificationMenu>
{
    public TMPro.TextMeshProUGUI txtMessage;

    private bool isShow = false;

    public static void Show(string message)
    {
        if (Instance == null || !Instance.isShow)
        {
            Open();
        }
        Instance.isShow = true;
        if (Instance.txtMessage != null)
            Instance.txtMessage.text = message;
    }

    public static void Show(string message, bool IsAutoHide, float delay = 1.0f)
    {
        Show(message);

        // Cancels a pending close from an earlier auto-hide call, so the new delay starts fresh.
        Instance.CancelInvoke();

        if (IsAutoHide)
        {
            Instance.Invoke("CloseDialog", delay);
        }
    }

    void CloseDialog()
    {
        if (Instance != null)
        {
            isShow = false;
            Close();
        }
    }

    public static void Hide()
    {
        if (Instance != null)
        {
            Instance.isShow = false;
            Close();
        }
    }
}
