/*
 * A top bar with a left, a ruby and a gold button and with gold and ruby counts. Each button runs
 * its action if one is set, and Refresh copies the current amounts from the money system into the
 * texts.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TopBarMenu : MonoBehaviour
{
    [Header("Buttons")]
    public Button buttonLeft;
    public Button buttonRuby;
    public Button buttonGold;

    [Header("Texts")]
    public TextMeshProUGUI textGold;
    public TextMeshProUGUI textRuby;

    /// <summary>
    /// If an action is left null, a tap on its button does nothing.
    /// </summary>
    public Action BtnLeftAction;
    public Action BtnRubyAction;
    public Action BtnGoldAction;

    void Awake()
    {
        // The actions are read at tap time, so they can be set after the buttons are wired.
        buttonLeft.onClick.AddListener(() => { if (BtnLeftAction != null) BtnLeftAction(); });
        buttonRuby.onClick.AddListener(() => { if (BtnRubyAction != null) BtnRubyAction(); });
        buttonGold.onClick.AddListener(() => { if (BtnGoldAction != null) BtnGoldAction(); });
    }

    public void Refresh()
    {
        textGold.text = MoneySystem.Instance.GetCurrentGolds().ToString();
        textRuby.text = MoneySystem.Instance.GetCurrentRubys().ToString();
    }
}
