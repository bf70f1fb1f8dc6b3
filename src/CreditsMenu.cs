/*
 * The credits dialog. Show stores a callback, and closing by the button or by the back key runs it
 * after the dialog closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CreditsMenu : Dialog<CreditsMenu>
{
    public Button buttonClose;

    private Action onClose;

    protected override void Awake()
    {
        base.Awake();
        buttonClose.onClick.AddListener(OnCloseClick);
    }

    public static void Show(Action onClose)
    {
        Open();
        Instance.onClose = onClose;
    }

    private void OnCloseClick()
    {
        // When the dialog is already hidden, a repeat close is ignored, so onClose runs once.
        if (!gameObject.activeSelf) return;
        Close();
        if (onClose != null) onClose();
    }

    public override void OnBackPressed()
    {
        OnCloseClick();
    }
}
