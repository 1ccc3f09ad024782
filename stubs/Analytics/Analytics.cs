// Stand-in for the engine's analytics module (UnityEngine.Analytics): records each event and prints a line.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static List<string> Events { get; } = new List<string>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(customEventName);
            Debug.Log("Analytics: " + customEventName);
        }
    }
}
