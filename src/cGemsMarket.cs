using UnityEngine;

/// <summary>
/// Controller for the gem shop; switchingMarket marks a close that leads to another shop, not back
/// to the previous screen.
/// </summary>
public class cGemsMarket  : Singleton<cGemsMarket>
{
  cGemsMarketView gemMarketView;
  bool switchingMarket;


  public void Open()
  {
    gemMarketView = new cGemsMarketView();
    gemMarketView.Open();
    gemMarketView.PopulateGemsMarketData();
  }

  public void CloseButtonClicked()
  {
    Close();
  }

  public void CoinsButtonClicked()
  {
    // The flag is set before Close so the exit callback skips OpenPreviousScreen while the coin
    // shop opens.
    switchingMarket = true;
    cCoinsMarket.Instance.Open();
    Close();
  }

  public void Close()
  {
    gemMarketView.Close();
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

  public void BuyGems(int id)
  {
    // Shop ids start at 1, so id 1 picks GemsMarketItems[0].
    string gemId = cEconomyReader.Instance.GemsMarketItems[id-1].BundleName;
    cInappHelper.Instance.Purchase(gemId);
    cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);

  }

}
