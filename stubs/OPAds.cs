// Stand-in for the OPAds ad service (OPAds): Load marks a placement loaded; ShowAd starts, completes (full view) and unloads it.
using System;
using System.Collections.Generic;

namespace OPAds
{
    public enum AdPlacement { FinishLevel, FinishComboMode, X2GameOver, X2Victory, Revive }
    public enum AdNetwork { Admob }

    public class AdEndedEventArgs
    {
        public bool IsCompletedView, IsFailedToLoad, WasCallToActionClicked;
        public float TimeWatched;
    }

    public class AdListenerContainer
    {
        public Action<AdNetwork, AdPlacement> OnAdStarted;
        public Action<AdNetwork, AdPlacement, AdEndedEventArgs> OnAdCompleted;
    }

    public class AdsController
    {
        public static AdsController Instance { get; internal set; } = new AdsController();
        readonly HashSet<AdPlacement> loaded = new HashSet<AdPlacement>();

        public void Load(AdPlacement placement, AdNetwork network = AdNetwork.Admob) => loaded.Add(placement);
        public bool IsAdsLoaded(AdPlacement placement) => loaded.Contains(placement);
        public void ShowAd(AdPlacement placement, AdNetwork network, AdListenerContainer listener)
        {
            loaded.Remove(placement);
            listener?.OnAdStarted?.Invoke(network, placement);
            listener?.OnAdCompleted?.Invoke(network, placement, new AdEndedEventArgs { IsCompletedView = true });
        }
    }
}
