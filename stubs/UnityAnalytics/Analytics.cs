// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics.CustomEvent): records each event.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public class AnalyticsEventRecord
    {
        public string Name;
        public Dictionary<string, object> Data;
    }

    public static class Analytics
    {
        /// <summary>Every custom event sent, in order; Data is a copy of what was passed.</summary>
        public static readonly List<AnalyticsEventRecord> Events = new List<AnalyticsEventRecord>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new AnalyticsEventRecord
            {
                Name = customEventName,
                Data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData)
            });
            return AnalyticsResult.Ok;
        }
    }
}
