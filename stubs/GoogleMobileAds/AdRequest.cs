// Stand-in for the Google Mobile Ads Unity plugin: AdRequest and its Builder.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public List<string> TestDevices { get; } = new List<string>();
        public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();

        public class Builder
        {
            private readonly Dictionary<string, string> extras = new Dictionary<string, string>();

            public Builder AddExtra(string key, string value)
            {
                extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                AdRequest request = new AdRequest();
                foreach (KeyValuePair<string, string> pair in extras)
                {
                    request.Extras[pair.Key] = pair.Value;
                }
                return request;
            }
        }
    }
}
