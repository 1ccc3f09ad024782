// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): records each event and prints a line.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>"design:&lt;name&gt;" or "business:&lt;currency&gt; &lt;amount&gt; &lt;itemType&gt; &lt;itemId&gt; &lt;cartType&gt;".</summary>
        public static List<string> Events { get; } = new List<string>();

        public static void NewDesignEvent(string eventName) => Record("design:" + eventName);

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId,
            string cartType, string receipt, string signature) =>
            Record("business:" + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);

        static void Record(string line)
        {
            Events.Add(line);
            Debug.Log("GameAnalytics: " + line);
        }
    }
}
