// Stand-in for the Google Mobile Ads Unity plugin: InterstitialAd (loads at once; a shown ad closes at once).
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        /// <summary>Interstitials shown so far (all instances).</summary>
        public static int ShownCount;
        /// <summary>Loads requested so far (all instances).</summary>
        public static int LoadCount;
        /// <summary>Instances destroyed so far.</summary>
        public static int DestroyedCount;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public string AdUnitId { get; }
        private bool loaded;
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            LoadCount++;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            loaded = false;
            ShownCount++;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            if (!destroyed)
            {
                destroyed = true;
                loaded = false;
                DestroyedCount++;
            }
        }

        internal static void ResetRecords()
        {
            ShownCount = 0;
            LoadCount = 0;
            DestroyedCount = 0;
        }
    }
}
