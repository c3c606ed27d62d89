// Stand-in for the Google Mobile Ads Unity plugin: BannerView (a load is recorded; nothing is drawn).
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        /// <summary>Every banner that has had LoadAd called, in order.</summary>
        public static readonly List<BannerView> Loaded = new List<BannerView>();

        public string AdUnitId { get; }
        public AdSize Size { get; }
        public AdPosition Position { get; }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = size;
            Position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Loaded.Add(this);
        }
    }
}
