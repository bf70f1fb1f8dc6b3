/*
 * A reusable message dialog. Show opens it only when it is not already active, then overwrites the
 * texts, cancelability and actions and clears onClose. A second Show therefore replaces the first
 * one's callbacks. Both buttons go through Dismiss, which clears every callback, closes, then runs
 * the button action and the saved onClose. The back key dismisses with the negative action only
 * when the dialog is cancelable.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogScript : Dialog<DialogScript>
{
    [Header("References")]
    public TextMeshProUGUI title;
    public TextMeshProUGUI message;
    public Button buttonPositive;
    public Button buttonNegative;

    // Called with this dialog after any close (button or back key).
    public Action<DialogScript> onClose;

    private bool isCancelable = true;
    private Action onPositive;
    private Action onNegative;

    protected override void Awake()
    {
        base.Awake();
        buttonPositive.onClick.AddListener(() => Dismiss(onPositive));
        buttonNegative.onClick.AddListener(() => Dismiss(onNegative));
    }

    public static DialogScript Show(string title, string message, bool isCancelable, Action onPositive, Action onNegative)
    {
        if (Instance == null || !Instance.gameObject.activeSelf)
        {
            Open();
        }
        DialogScript dialog = Instance;
        // A null title or message is shown as empty text.
        dialog.title.text = title ?? string.Empty;
        dialog.message.text = message ?? string.Empty;
        dialog.isCancelable = isCancelable;
        dialog.onPositive = onPositive;
        dialog.onNegative = onNegative;
        dialog.onClose = null;
        // A dialog without a negative action is a plain message with one button.
        dialog.buttonNegative.gameObject.SetActive(onNegative != null);
        return dialog;
    }

    private void Dismiss(Action action)
    {
        // Dismiss on a hidden dialog does nothing. Fields are cleared before the callbacks run, so
        // a callback that calls Show again keeps its new callbacks.
        if (!gameObject.activeSelf) return;
        Action<DialogScript> closed = onClose;
        onClose = null;
        onPositive = null;
        onNegative = null;
        // Closed first, so a callback may open the next dialog.
        Close();
        if (action != null) action();
        if (closed != null) closed(this);
    }

    public override void OnBackPressed()
    {
        if (isCancelable)
        {
            Dismiss(onNegative);
        }
    }
}
