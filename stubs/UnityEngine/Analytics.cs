// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are recorded for the host (StandIn.AnalyticsEvents), not sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            lock (StandIn.AnalyticsEvents)
            {
                StandIn.AnalyticsEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData ?? new Dictionary<string, object>())));
            }
            return AnalyticsResult.Ok;
        }
    }
}
