/*
 * Offers to double the run's rewards by watching an ad. Show stores onDone, and Finish calls it
 * once with true only for a completed ad view. Skip, back, a missing ad or an incomplete view all
 * finish with false. The player's health picks the ad placement.
 */
using System;
using OPAds;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DoubleRewardMenu : Dialog<DoubleRewardMenu>
{
    [Header("References")]
    public TextMeshProUGUI textGold;
    public TextMeshProUGUI textRuby;
    public Button buttonWatch;
    public Button buttonSkip;

    private Action<bool> onDone;

    protected override void Awake()
    {
        base.Awake();
        buttonWatch.onClick.AddListener(OnWatch);
        buttonSkip.onClick.AddListener(() => Finish(false));
    }

    // The texts show what watching the ad would give: twice the run's gold and rubys.
    public static void Show(int gold, int ruby, Action<bool> onDone)
    {
        Open();
        Instance.textGold.text = (gold * 2).ToString();
        Instance.textRuby.text = (ruby * 2).ToString();
        Instance.onDone = onDone;
    }

    private void OnWatch()
    {
        PlayerController player = Finder.Instance.playerController;
        // A living player gets the victory placement; a dead player or a missing player gets the
        // game-over placement.
        AdPlacement placement = player != null && player.Health > 0 ? AdPlacement.X2Victory : AdPlacement.X2GameOver;
        if (!AdsController.Instance.IsAdsLoaded(placement))
        {
            Finish(false);
            return;
        }
        var listener = new AdListenerContainer
        {
            OnAdCompleted = (AdNetwork network, AdPlacement adPlacement, AdEndedEventArgs args) =>
            {
                if (args.IsCompletedView)
                {
                    // Only a completed view stores the current TimeUtilities.GetTotalSeconds2017
                    // value under "x2_ads_last_time".
                    PlayerPrefs.SetFloat("x2_ads_last_time", TimeUtilities.GetTotalSeconds2017());
                }
                Finish(args.IsCompletedView);
            }
        };
        AdsController.Instance.ShowAd(placement, AdNetwork.Admob, listener);
    }

    private void Finish(bool isDoubled)
    {
        // onDone is cleared before the call, so a later Finish returns at once. For example, a
        // skip followed by the ad ending reports only false.
        if (onDone == null) return;
        Action<bool> callback = onDone;
        onDone = null;
        Close();
        callback(isDoubled);
    }

    public override void OnBackPressed()
    {
        Finish(false);
    }
}
