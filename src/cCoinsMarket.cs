using UnityEngine;

/// <summary>
/// Controller for the coin shop, the twin of cGemsMarket; switchingMarket marks a close that leads
/// to the gem shop, not back to the previous screen.
/// </summary>
public class cCoinsMarket  : Singleton<cCoinsMarket>
{
  cCoinsMarketView coinsMarketView;
  bool switchingMarket;


  public void Open()
  {
    coinsMarketView = new cCoinsMarketView();
    coinsMarketView.Open();
    coinsMarketView.PopulateCoinsMarketData();
  }

  public void CloseButtonClicked()
  {
    Close();
  }

  public void GemsButtonClicked()
  {
    // The flag is set before Close so the exit callback skips OpenPreviousScreen while the gem
    // shop opens.
    switchingMarket = true;
    cGemsMarket.Instance.Open();
    Close();
  }

  public void Close()
  {
    coinsMarketView.Close();
  }

  public void ExitAnimationCompelete()
  {
    if(!switchingMarket)
    {
      cViewStack.Instance.OpenPreviousScreen();
    }
    // Cleared after every exit, so a later plain close goes back again.
    switchingMarket = false;
  }

  public void BuyCoins(int id)
  {
    // Shop ids start at 1, so id 1 picks CoinMarketItems[0].
    string coinsId = cEconomyReader.Instance.CoinMarketItems[id-1].BundleName;
    cInappHelper.Instance.Purchase(coinsId);
    cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);

  }

}
