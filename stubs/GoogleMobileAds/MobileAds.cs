// Stand-in for the Google Mobile Ads Unity plugin: MobileAds (SDK start-up).
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>The app ids passed to Initialize, in order.</summary>
        public static readonly List<string> InitializedAppIds = new List<string>();

        public static void Initialize(string appId)
        {
            InitializedAppIds.Add(appId);
        }

        /// <summary>Stand-in only: clears every ad record and makes a fresh RewardBasedVideoAd.Instance.</summary>
        public static void ResetRecords()
        {
            InitializedAppIds.Clear();
            InterstitialAd.ResetRecords();
            RewardBasedVideoAd.ResetRecords();
            BannerView.Loaded.Clear();
        }
    }
}
