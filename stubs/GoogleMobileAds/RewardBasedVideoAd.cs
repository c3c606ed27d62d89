// Stand-in for the Google Mobile Ads Unity plugin: RewardBasedVideoAd (loads at once; a shown ad starts, rewards 1 "reward", closes).
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        /// <summary>Rewarded ads shown so far.</summary>
        public static int ShownCount;
        /// <summary>Ad unit ids of every LoadAd call, in order.</summary>
        public static readonly List<string> LoadedAdUnitIds = new List<string>();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        private bool loaded;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            LoadedAdUnitIds.Add(adUnitId);
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            ShownCount++;
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        internal static void ResetRecords()
        {
            Instance = new RewardBasedVideoAd();
            ShownCount = 0;
            LoadedAdUnitIds.Clear();
        }
    }
}
