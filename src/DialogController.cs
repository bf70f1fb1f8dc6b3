/*
 * A lazily created, shared controller passes the message to DialogScript.Show with an empty title
 * and sets the caller's callback on the dialog it returns.
 */
using System;

// Shows one-button message dialogs; the callback runs when the dialog closes.
public class DialogController
{
    private static DialogController instance;
    public static DialogController Instance
    {
        get
        {
            if (instance == null)
            {
                // Made on first access, with no locking.
                instance = new DialogController();
            }
            return instance;
        }
    }

    public void ShowDialog(string message, Action<DialogScript> onClose)
    {
        DialogScript dialog = DialogScript.Show(string.Empty, message, true, null, null);
        dialog.onClose = onClose;
    }
}
