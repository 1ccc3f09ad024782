using UnityEngine;
using GameAnalyticsSDK;

public class cAnalytics : Singleton<cAnalytics>
{
    private cUnityAnalytics unityAnalytics;
    private cGameAnalytics gameAnalytics;
    private cAdjust adjustAnalytics;
    public cAnalytics()
    {

    }

    public void Open()
    {
        Initilize();
    }

    public void Close()
    {

    }

    /// <summary>
    /// Must run, through Open, before any Log call, since the three trackers stay null until then.
    /// </summary>
    void Initilize()
    {
        adjustAnalytics = new cAdjust();
        unityAnalytics = new cUnityAnalytics();
        gameAnalytics = new cGameAnalytics();
    }

    /// <summary>
    /// Goes to GameAnalytics only; Adjust events go through LogAdjustEvent.
    /// </summary>
    public void LogEvent(string eventName, string data)
    {
        gameAnalytics.LogEvent(GetEventString(eventName, data));
    }

    public void LogAdjustEvent(string name)
    {
        adjustAnalytics.LogEvent(name);
    }

    // In App Transaction
    public void LogTransaction(string productId, float price, string recipt = null, string signature = null)
    {
        // Rounded to whole cents, since a float price such as 4.99 is a little under 499 cents.
        // Unity gets the dollar price, while GameAnalytics and Adjust get these cents.
        int centPrice = Mathf.RoundToInt(price * 100f);

        unityAnalytics.LogTransaction(productId, price, recipt, signature);
        gameAnalytics.LogTransaction(productId, centPrice, recipt, signature);
        adjustAnalytics.LogTransaction(centPrice);
    }

    string GetEventString(string name, string data)
    {
        return name + data;
    }
}
