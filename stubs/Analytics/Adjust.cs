// Stand-in for the Adjust SDK (com.adjust.sdk): records each tracked event and prints a line.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public string eventToken { get; }
        public double? revenue { get; private set; }
        public string currency { get; private set; }

        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }

    public static class Adjust
    {
        public static List<AdjustEvent> Tracked { get; } = new List<AdjustEvent>();

        /// <summary>
        /// Only records and logs the event, where the real SDK sends it to Adjust.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            Tracked.Add(adjustEvent);
            Debug.Log("Adjust: " + adjustEvent.eventToken + (adjustEvent.revenue.HasValue ? " " + adjustEvent.revenue + " " + adjustEvent.currency : ""));
        }
    }
}
