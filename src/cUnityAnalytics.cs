/*
 * Sends custom events to Unity Analytics with no parameters; the null is cast so the call picks
 * the dictionary overload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class cUnityAnalytics : MonoBehaviour 
{
    public cUnityAnalytics()
    {

    }

    public void Open()
    {

    }

    public void Close()
    {

    }

    public void LogEvent(string name)
    {
        Analytics.CustomEvent(name, (IDictionary<string, object>)null);
    }

    public void LogTransaction(string productId, float price, string recipt = null, string signature = null)
    {
    }
}
