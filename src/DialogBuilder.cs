/*
 * A fluent builder that collects a title, message, cancelability and button actions, then hands
 * them all to DialogScript.Show. Each setter returns the builder so calls can chain. Cancelable
 * defaults to true. Unset actions stay null, so a dialog without a negative action gets only one
 * button.
 */
using System;

public class DialogBuilder
{
    private string title;
    private string message;
    private bool isCancelable = true;
    private Action onPositive;
    private Action onNegative;

    public DialogBuilder SetTitle(string title) { this.title = title; return this; }

    public DialogBuilder SetMessage(string message) { this.message = message; return this; }

    public DialogBuilder SetCancelable(bool isCancelable) { this.isCancelable = isCancelable; return this; }

    public DialogBuilder SetOnPositiveButtonClick(Action action) { onPositive = action; return this; }

    public DialogBuilder SetOnNegativeButtonClick(Action action) { onNegative = action; return this; }

    public DialogScript Show()
    {
        return DialogScript.Show(title, message, isCancelable, onPositive, onNegative);
    }
}
