/*
 * Controls the market hub screen, which leads to the chess-set, chat, gem and coin shops. Each
 * Open… method records the game state and logs analytics, stores the next screen's opener in
 * CallBack and then closes the hub. When the hub's exit animation ends, ExitAnimationCompleted
 * runs that opener, or returns to the previous screen if none was set.
 */
using UnityEngine;

public class cMainMarket : Singleton<cMainMarket>
{
  //------------------Variables----------------//
  public delegate void CallBackDelegate();
  cMainMarketView mainMarketView;

  /// <summary>
  /// This holds the action to run once the hub has animated out. When it is null, the back button
  /// path is taken.
  /// </summary>
  CallBackDelegate CallBack;
  //------------------Functions-----------------//

  public void Open()
  {
    mainMarketView = new cMainMarketView();
    mainMarketView.Open();
  }

  public void SetAdsObject()
  {
    // The view is null before Open and after the exit animation, so calls at those times are
    // ignored.
    if(mainMarketView!=null)
      mainMarketView.SetAdsObject();
  }

  public void OpenChessSetsMarket()
  {
    cGame.Instance.gameState = GameState.SetsMarket;
    CallBack = OpenChessMarket;
    Close();
  }

  /// <summary>
  /// This does not close the hub by itself; OpenChessSetsMarket defers it until the hub is gone.
  /// </summary>
  public void OpenChessMarket()
  {
    cAnalytics.Instance.LogEvent(kAnalytics.kSubMarketOpenWithType,kAnalytics.kPieces);
    cMarket.Instance.Open(cMarket.Market.Standard);
  }

  public void OpenChatMarket()
  {
    cGame.Instance.gameState = GameState.Chat;
    cAnalytics.Instance.LogEvent(kAnalytics.kSubMarketOpenWithType,kAnalytics.kChat);
    CallBack = cChat.Instance.Open;
    Close();
  }

  public void PlayAds()
  {
    if(cAds.Instance.IsAdsAvailable())
    {
      cAds.Instance.ShowAds();
    }
  }

  public void OpenGemsMarket()
  {
    cGame.Instance.gameState = GameState.GemsMarket;
    cAnalytics.Instance.LogEvent(kAnalytics.kSubMarketOpenWithType,kAnalytics.kGems);
    cAnalytics.Instance.LogEvent(kAnalytics.kGemsMarketOpenWithSender,kAnalytics.kMarket);
    CallBack = cGemsMarket.Instance.Open;
    Close();
  }

  public void OpenCoinMarket()
  {
    cGame.Instance.gameState = GameState.CoinsMarket;
    cAnalytics.Instance.LogEvent(kAnalytics.kSubMarketOpenWithType,kAnalytics.kCoins);
    cAnalytics.Instance.LogEvent(kAnalytics.kCoinsMarketOpenWithSender,kAnalytics.kMarket);
    CallBack = cCoinsMarket.Instance.Open;
    Close();
  }

  public void BackButtonClicked()
  {
    Close();
  }

  public void Close()
  {
    mainMarketView.Close();
  }

  public void ExitAnimationCompleted()
  {
    // The hub's screen is destroyed now, so a later SetAdsObject must not reach its view.
    mainMarketView = null;
    if(CallBack!=null)
    {
      CallBack();
    }
    else
    {
      cViewStack.Instance.OpenPreviousScreen();
    }
    // The callback is cleared after use, so a later plain close falls back to the previous screen.
    CallBack = null;
  }

}
