/*
 * A revive dialog offering three choices: pay rubies, watch a rewarded ad or give up, all under a
 * countdown. Show resets isDone, shows the ruby price, shows the ad button only when a revive ad
 * is loaded, and restarts the clock from the manager's intervalRevivingClock. Every path ends in
 * Finish, which stops the clock, closes the dialog and tells GamePlayManager whether to revive.
 */
using System.Collections;
using OPAds;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReviveMenu : Dialog<ReviveMenu>
{
    [Header("Texts")]
    public TextMeshProUGUI textRubys;
    public TextMeshProUGUI textClock;

    [Header("Buttons")]
    public Button buttonPayRubys;
    public Button buttonWatchAd;
    public Button buttonGiveUp;

    private bool isDone;

    protected override void Awake()
    {
        base.Awake();
        buttonPayRubys.onClick.AddListener(OnPayRubys);
        buttonWatchAd.onClick.AddListener(OnWatchAd);
        buttonGiveUp.onClick.AddListener(() => Finish(false));
    }

    public static void Show()
    {
        Open();
        GamePlayManager manager = Finder.Instance.gamePlayerManager;
        Instance.isDone = false;
        Instance.textRubys.text = manager.reviveRubys.ToString();
        Instance.buttonWatchAd.gameObject.SetActive(AdsController.Instance.IsAdsLoaded(AdPlacement.Revive));
        // Stopping any earlier countdown first keeps a reopened dialog from running two clocks, so
        // each opening counts from its full length.
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.CountDown(manager.intervalRevivingClock));
    }

    // The game is paused (time scale 0) here, so the clock runs on real time.
    private IEnumerator CountDown(int seconds)
    {
        // Example: 10 seconds shows 10 down to 1, one real second each, then 0 and a give-up.
        for (int left = seconds; left > 0; left--)
        {
            textClock.text = left.ToString();
            yield return new WaitForSecondsRealtime(1f);
        }
        textClock.text = "0";
        Finish(false);
    }

    private void OnPayRubys()
    {
        // A failed withdrawal only logs; the dialog stays open and the clock keeps running.
        MoneySystem.Instance.WithdrawRubys(Finder.Instance.gamePlayerManager.reviveRubys, (Response response) =>
        {
            if (response.status == MoneySystem.STATUS_SUCCESS)
            {
                Finish(true);
            }
            else
            {
                Debug.Log("Revive: not enough rubys");
            }
        });
    }

    private void OnWatchAd()
    {
        // Checked again at click time; with no revive ad loaded the click does nothing.
        if (!AdsController.Instance.IsAdsLoaded(AdPlacement.Revive)) return;
        var listener = new AdListenerContainer
        {
            OnAdCompleted = (AdNetwork network, AdPlacement placement, AdEndedEventArgs args) =>
            {
                // Only a fully watched ad revives; an incomplete view leaves the choice to the
                // remaining buttons or the clock.
                if (args.IsCompletedView) Finish(true);
            }
        };
        AdsController.Instance.ShowAd(AdPlacement.Revive, AdNetwork.Admob, listener);
    }

    private void Finish(bool isRevived)
    {
        // The clock, the three buttons, the ad callback and the back key can all reach Finish;
        // only the first call counts.
        if (isDone) return;
        isDone = true;
        StopAllCoroutines();
        Close();
        Finder.Instance.gamePlayerManager.RevivePlayer(isRevived);
    }

    public override void OnBackPressed()
    {
        Finish(false);
    }
}
