// Stand-in for the Google Mobile Ads Unity plugin: InterstitialAd (loads at once; a shown ad closes at once).
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        /// <summary>Interstitials shown so far (all instances).</summary>
        public static int ShownCount;

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Never raised here; the plugin raises it when a load fails.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        private bool loaded;
        private bool destroyed;

        /// <summary>
        /// The id is ignored here; the plugin loads ads for that unit.
        /// </summary>
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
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
            }
        }

        internal static void ResetRecords()
        {
            ShownCount = 0;
        }
    }
}
