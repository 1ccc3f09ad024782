/*
 * Tab and close handlers for the chess-set market, each forwarding to cMarket. Only closing plays
 * a sound.
 */
using UnityEngine;

public class eMarket : MonoBehaviour
{
    public void StandardTabClicked()
    {
        Singleton<cMarket>.Instance.StandardTabClicked();
    }

    public void PremiumTabClicked()
    {
        Singleton<cMarket>.Instance.PremiumTabClicked();
    }

    public void CountryTabClicked()
    {
        Singleton<cMarket>.Instance.CountryTabClicked();
    }

    public void MySetsTabClicked()
    {
        Singleton<cMarket>.Instance.MySetsTabClicked();
    }

    public void CloseBtnClicked()
    {
        // The sound plays before Close, so it starts even as the market closes.
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
        Singleton<cMarket>.Instance.Close();
    }
}
