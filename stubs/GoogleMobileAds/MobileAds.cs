// Stand-in for the Google Mobile Ads Unity plugin: MobileAds (SDK start-up).

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }

        /// <summary>Stand-in only: clears every ad record and makes a fresh RewardBasedVideoAd.Instance.</summary>
        public static void ResetRecords()
        {
            InterstitialAd.ResetRecords();
            RewardBasedVideoAd.ResetRecords();
        }
    }
}
