/*
 * Buttons on a coin market entry: buying passes this object's rCoinMarketItem id to the coins
 * market, and closing plays the back sound first.
 */
using UnityEngine;

public class eCoinMarketItem : MonoBehaviour
{
    public void BuyCoins()
    {
        Singleton<cCoinsMarket>.Instance.BuyCoins(gameObject.GetComponent<rCoinMarketItem>().id);
    }

    public void CloseButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        Singleton<cCoinsMarket>.Instance.CloseButtonClicked();
    }
}
