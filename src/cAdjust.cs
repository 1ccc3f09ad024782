using UnityEngine;
using com.adjust.sdk;



public class cAdjust : MonoBehaviour 
{
    public cAdjust()
    {

    }

    public void Open()
    {
               
    }

    public void Close()
    {
        
    }

    /// <summary>
    /// Tracks an event by its Adjust token, such as kActivatedUserAdjust or kInappClickedAdjust.
    /// </summary>
    public void LogEvent(string name)
    {
        AdjustEvent adjustEvent = new AdjustEvent (name); // create the event object and set the event token.
        Adjust.trackEvent (adjustEvent); // track the event
    }

    /// <summary>
    /// Always tracked under kInappSuccessAdjust; priceCent arrives from cAnalytics.LogTransaction
    /// already converted to cents.
    /// </summary>
    public void LogTransaction(int priceCent)
    {
        AdjustEvent adjustEvent = new AdjustEvent (kAnalytics.kInappSuccessAdjust); // create the event object and set the event token.
        adjustEvent.setRevenue (priceCent, kAnalytics.CURRENCY_USD); // Revenue occurred with this event in USD.
        Adjust.trackEvent (adjustEvent); // track the event
    }
}
