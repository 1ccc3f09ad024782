/*
 * Handlers on one chess-set market entry. Each reads setId from its rMarketItem reference to buy,
 * recharge, use or preview that set.
 */
using UnityEngine;

public class eMarketItem : MonoBehaviour
{
    /// <summary>
    /// Every handler dereferences this, so it has to be assigned for any button to work.
    /// </summary>
    public rMarketItem marketItemRef;

    public void BuyButtonClicked()
    {
        Singleton<cMarket>.Instance.BuyChessSet(marketItemRef.setId);
    }

    public void RechargeButtonClicked()
    {
        Singleton<cMarket>.Instance.RechargeChessSet(marketItemRef.setId);
    }

    public void UseSet()
    {
        Singleton<cMarket>.Instance.UseChessSet(marketItemRef.setId);
    }

    public void ShowPreview()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SwashSfx);
        string chessSetName = Singleton<cChessSet>.Instance.GetChessSetName(marketItemRef.setId);
        // False previews the standard starting layout; only this preview plays the swash sound.
        Singleton<cPreviewMarket>.Instance.Open(chessSetName, false);
    }

    public void ShowRandomPreview()
    {
        string chessSetName = Singleton<cChessSet>.Instance.GetChessSetName(marketItemRef.setId);
        // True asks the preview for a randomly generated balanced layout for both sides.
        Singleton<cPreviewMarket>.Instance.Open(chessSetName, true);
    }
}
