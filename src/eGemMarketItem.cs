/*
 * Buttons on a gem market entry: buying passes this object's rGemMarketItem id to the gems market,
 * and closing plays the back sound.
 */
using UnityEngine;

public class eGemMarketItem : MonoBehaviour
{
    public void BuyGems()
    {
        Singleton<cGemsMarket>.Instance.BuyGems(gameObject.GetComponent<rGemMarketItem>().id);
    }

    public void CloseButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        Singleton<cGemsMarket>.Instance.CloseButtonClicked();
    }
}
