/*
 * A dialog that shows a gold and ruby bonus and runs a callback when it closes. Show opens the
 * dialog, then fills both texts and stores onClose on Instance. The close button and the back key
 * both go through OnCloseClick. OnCloseClick does nothing while the object is inactive and
 * otherwise closes before invoking the callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupComboInformations : Dialog<PopupComboInformations>
{
    [Header("References")]
    public TextMeshProUGUI textGold;
    public TextMeshProUGUI textRuby;
    public Button buttonClose;

    private Action onClose;

    protected override void Awake()
    {
        base.Awake();
        buttonClose.onClick.AddListener(OnCloseClick);
    }

    public static void Show(OpCoin bonus, Action onClose)
    {
        Open();
        Instance.textGold.text = bonus.gold.ToString();
        Instance.textRuby.text = bonus.ruby.ToString();
        Instance.onClose = onClose;
    }

    private void OnCloseClick()
    {
        // This guard keeps a click that arrives after deactivation from closing again or repeating
        // the callback.
        if (!gameObject.activeSelf) return;
        Close();
        if (onClose != null) onClose();
    }

    public override void OnBackPressed()
    {
        OnCloseClick();
    }
}
