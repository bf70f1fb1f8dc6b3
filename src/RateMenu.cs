/*
 * A dialog asking the player to rate, reporting the choice through a callback. The rate button
 * passes true, while the later button and the back key pass false. Finish clears onDone before
 * closing and calling it, so a second press, or any call with no callback set, does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateMenu : Dialog<RateMenu>
{
    [Header("Buttons")]
    public Button buttonRate;
    public Button buttonLater;

    private Action<bool> onDone;

    protected override void Awake()
    {
        base.Awake();
        buttonRate.onClick.AddListener(() => Finish(true));
        buttonLater.onClick.AddListener(() => Finish(false));
    }

    public static void Show(Action<bool> onDone)
    {
        Open();
        Instance.onDone = onDone;
    }

    private void Finish(bool isRate)
    {
        if (onDone == null) return;
        Action<bool> callback = onDone;
        onDone = null;
        Close();
        callback(isRate);
    }

    public override void OnBackPressed()
    {
        Finish(false);
    }
}
