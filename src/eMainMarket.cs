/*
 * Button handlers for the main market screen. Each plays a sound and forwards to the cMainMarket
 * singleton to open a sub-market, go back or play ads.
 */
using UnityEngine;

public class eMainMarket : MonoBehaviour
{
    public void GemsMarketClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        Singleton<cMainMarket>.Instance.OpenGemsMarket();
    }

    public void CoinsMarketClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        Singleton<cMainMarket>.Instance.OpenCoinMarket();
    }

    public void ChessSetsMarketClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        Singleton<cMainMarket>.Instance.OpenChessSetsMarket();
    }

    public void ChatMarketClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        Singleton<cMainMarket>.Instance.OpenChatMarket();
    }

    public void CloseMainMarketClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        Singleton<cMainMarket>.Instance.BackButtonClicked();
    }

    public void AdsClicked()
    {
        // Ads play the button-press sound, while every other handler here plays the back-button
        // sound, including those that open sub-markets.
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
        Singleton<cMainMarket>.Instance.PlayAds();
    }
}
