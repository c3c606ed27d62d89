// Stand-in for the Google Mobile Ads Unity plugin: BannerView (nothing is drawn).

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }
    }
}
