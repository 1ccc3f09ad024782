/*
 * Forwards design events and Google Play business events to GameAnalytics; the amount is in whole
 * cents, the item type comes from cInappHelper by product id, and the cart is fixed to Shop.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class cGameAnalytics 
{
    public cGameAnalytics()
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
        GameAnalytics.NewDesignEvent(name);
    }

    public void LogTransaction(string productId, int centPrice, string recipt = null, string signature = null)
    {
        GameAnalytics.NewBusinessEventGooglePlay(kAnalytics.CURRENCY_USD, centPrice, Singleton<cInappHelper>.Instance.GetInappType(productId), productId, kAnalytics.CART_STANDARD, recipt, signature);
    }
}
