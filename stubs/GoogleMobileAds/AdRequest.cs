// Stand-in for the Google Mobile Ads Unity plugin: AdRequest and its Builder.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public List<string> TestDevices { get; } = new List<string>();

        public class Builder
        {
            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
