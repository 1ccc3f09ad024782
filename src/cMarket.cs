/*
 * Drives the chess-set shop. Open creates the "Market" view, rebuilds the per-type set lists and
 * the id lookup from the economy data, and hands the type of tab to open to cMarketView. Buy,
 * recharge and use actions check the player's balance or current set, update inventory, player and
 * HUD, and then tell the view. Closing pops the view and plays its exit animation.
 * ExitAnimationComplete then either runs a stored callback or returns to the previous screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Model class for Chess Set Market
/// </summary>
public class cMarket : Singleton<cMarket>
{
  //------------------Variables----------------//
  public enum Market{
    None,
    Standard,
    Premium,
    Country,
    MySets
  };
  public delegate void CallBackDelegate();
  cMarketView marketView;
  //chess sets list
  public Dictionary<int,mChessSet> chessSetDict;

  public List<mChessSet> standardSetList;
  public List<mChessSet> premiumSetList;
  public List<mChessSet> countrySetList;

  CallBackDelegate CallBack;
  /// <summary>
  /// This is the view object from CreateView, and PopView uses it again when the shop closes.
  /// </summary>
  GameObject market;
  //------------------Functions-----------------//
  public void Open(Market type = Market.Standard)
  {
    // Close is passed as the view stack's back handler, so backing out follows the same path as
    // OpenMenuOnAnimationComplete with no callback.
    market = cViewStack.Instance.CreateView("Market",
                                                  Close,
                                                  ViewScreenType.FullScreenMenu,
                                                  Layer.Medium);
    marketView = market.GetComponent<cMarketView>();
    // The lists are rebuilt on every open, before the view opens, so they reflect purchases made
    // since the last visit.
    LoadChessSetData();
    marketView.Open(market,type);
    PlayInitialAnimation();

  }

  /// <summary>
  /// Split the economy's chess sets into lists by set type,
  /// with purchased sets placed before the others
  /// </summary>
  public void LoadChessSetData()
  {
    // Each list is built as owned sets followed by unowned ones, each group in economy order. For
    // example, standard sets A (unowned), B (owned), C (unowned) become [B, A, C].
    standardSetList = new List<mChessSet>();
    premiumSetList = new List<mChessSet>();
    countrySetList = new List<mChessSet>();
    chessSetDict = new Dictionary<int,mChessSet>();

    List<mChessSet> standardSetListTemp = new List<mChessSet>();
    List<mChessSet> premiumSetListTemp = new List<mChessSet>();
    List<mChessSet> countrySetListTemp = new List<mChessSet>();
    //get all chess set items data
    foreach(mChessSet chesSet in cEconomyReader.Instance.ChessSetsList)
    {
      if(chesSet.SetType == SetType.Standard)
      {
        if(!cChessSet.Instance.IsChesssetPurchased(chesSet.SetID))
        {
          // The purchased flag is written onto the economy's own set objects, and the lists and
          // dictionary refer to these same objects.
          chesSet.IsChessSetPurchased = false;
          standardSetListTemp.Add(chesSet);
        }
        else
        {
          chesSet.IsChessSetPurchased = true;
          standardSetList.Add(chesSet);
        }
      }
      else if(chesSet.SetType == SetType.Premium)
      {
        if(!cChessSet.Instance.IsChesssetPurchased(chesSet.SetID))
        {
          chesSet.IsChessSetPurchased = false;
          premiumSetListTemp.Add(chesSet);
        }
        else
        {
          chesSet.IsChessSetPurchased = true;
          premiumSetList.Add(chesSet);
        }
      }
      else if(chesSet.SetType == SetType.Country)
      {
        if(!cChessSet.Instance.IsChesssetPurchased(chesSet.SetID))
        {
          chesSet.IsChessSetPurchased = false;
          countrySetListTemp.Add(chesSet);
        }
        else
        {
          chesSet.IsChessSetPurchased = true;
          countrySetList.Add(chesSet);
        }
      }


      // Sets of any type go into the dictionary, even those outside the three lists. A repeated
      // SetID makes Add throw.
      chessSetDict.Add(chesSet.SetID,chesSet);
    }

    standardSetList.AddRange(standardSetListTemp);
    premiumSetList.AddRange(premiumSetListTemp);
    countrySetList.AddRange(countrySetListTemp);

  }

  public void PlayInitialAnimation()
  {
     marketView.PlayInitialAnimations();
  }

  //tab click events
  public void StandardTabClicked()
  {
    marketView.SelectTab(Market.Standard);
  }

  public void PremiumTabClicked()
  {
    marketView.SelectTab(Market.Premium);
  }

  public void CountryTabClicked()
  {
    marketView.SelectTab(Market.Country);
  }

  public void MySetsTabClicked()
  {
    marketView.SelectTab(Market.MySets);
  }


  //Button click events
  public void BuyChessSet(int setId)
  {
    // This lookup throws if setId was not loaded by LoadChessSetData.
    mChessSet chessSet = chessSetDict[setId];
    Debug.Log("BuyChessSet setId :: "+setId);
    if(cChessSet.Instance.IsChesssetPurchased(chessSet.SetID))
    {
      // A set that is already owned is ignored and nothing is charged.
      return;
    }
    if(chessSet.CostType == CostType.Gems)//in gems
    {
      // The cost may equal the balance: a cost of 100 with 100 gems buys the set and leaves 0.
      if(chessSet.Cost <= cPlayer.Instance.GetGems())
      {
        cChessSet.Instance.AddChessSetToInventory(chessSet);
        cPlayer.Instance.DeductGems(chessSet.Cost);
        cMainHud.Instance.DeductGemsAnimation(chessSet.Cost,1,0);
        SetToPurchased(chessSet);
        marketView.SetPurchased(chessSet);
      }
      else//Don Have Enough Gems
      {
        cAnalytics.Instance.LogEvent(kAnalytics.kGemsMarketOpenWithSender,kAnalytics.kDialog);
        cMainHud.Instance.GemsMarketPressed();
      }
    }
    else//in Coins
    {
      if(chessSet.Cost <= cPlayer.Instance.GetCoins())
      {
        cChessSet.Instance.AddChessSetToInventory(chessSet);
        cPlayer.Instance.DeductCoins(chessSet.Cost);
        cMainHud.Instance.DeductCoinsAnimation(chessSet.Cost,1,0);
        SetToPurchased(chessSet);
        marketView.SetPurchased(chessSet);
      }
      else
      {
        cAnalytics.Instance.LogEvent(kAnalytics.kCoinsMarketOpenWithSender,kAnalytics.kDialog);
        cMainHud.Instance.CoinsMarketPressed();
      }
    }
  }
  /// <summary>
  /// This scans only the list matching the set's type and flags each entry with the same SetID.
  /// </summary>
  private void SetToPurchased(mChessSet chessSet)
  {
    if(chessSet.SetType == SetType.Standard)
    {
      for(int i=0;i< standardSetList.Count;i++)
      {
        if(standardSetList[i].SetID == chessSet.SetID)
        {
          standardSetList[i].IsChessSetPurchased = true;
        }
      }
    }
    else if(chessSet.SetType == SetType.Premium)
    {
      for(int i=0;i< premiumSetList.Count;i++)
      {
        if(premiumSetList[i].SetID == chessSet.SetID)
        {
          premiumSetList[i].IsChessSetPurchased = true;
        }
      }
    }
    else if(chessSet.SetType == SetType.Country)
    {
      for(int i=0;i< countrySetList.Count;i++)
      {
        if(countrySetList[i].SetID == chessSet.SetID)
        {
          countrySetList[i].IsChessSetPurchased = true;
        }
      }
    }
  }

  //Button click events
  public void RechargeChessSet(int setId)
  {
    // Recharging reads the set from the player's inventory, not from chessSetDict.
    mChessSet chessSet = cChessSet.Instance.GetChessSetFromInventory(setId);
    // A full battery stops here with a dialog, and nothing is charged.
    if(chessSet.Energy == chessSet.MaxEnergy)
    {
      cCommonDialog.Instance.Show("Sorry","Battry Is Already 100% Charged",DialogButtonType.Ok,null);
      return;
    }
    // As with buying, a recharge cost equal to the balance is allowed, and any cost type other
    // than Gems draws on coins.
    if(chessSet.RechargeCostType == CostType.Gems)
    {
      if(chessSet.RechargeCost <= cPlayer.Instance.GetGems())
      {
        cChessSet.Instance.RechargeChessSet(chessSet.SetID);
        cPlayer.Instance.DeductGems(chessSet.RechargeCost);
        cMainHud.Instance.DeductGemsAnimation(chessSet.RechargeCost,1,0);
        marketView.SetRecharged(chessSet);
      }
      else
      {
        cCommonDialog.Instance.Show("Sorry","Dont Have Enough Gems",DialogButtonType.Ok,null);
      }
    }
    else//in Coins
    {
      if(chessSet.RechargeCost <= cPlayer.Instance.GetCoins())
      {
        cChessSet.Instance.RechargeChessSet(chessSet.SetID);
        cPlayer.Instance.DeductCoins(chessSet.RechargeCost);
        cMainHud.Instance.DeductCoinsAnimation(chessSet.RechargeCost,1,0);
        marketView.SetRecharged(chessSet);
      }
      else
      {
        cCommonDialog.Instance.Show("Sorry","Dont Have Enough Coins",DialogButtonType.Ok,null);
      }
    }
  }

  /// <summary>
  /// Make the given set the current chess set
  /// </summary>
  /// <param name="setId">id of the set to use</param>
  public void UseChessSet(int setId)
  {
    mChessSet oldSet = cChessSet.Instance.GetCurrentChessSet();
    // Choosing the current set again does nothing.
    if(oldSet.SetID!=setId)
    {

      // This lookup runs before the preference is written, so an unknown id throws with the saved
      // choice left unchanged.
      mChessSet newSet = chessSetDict[setId];
      cMasterPrefs.Instance.CurrentChessSetID = setId;
      cChessSet.Instance.SetCurrentChessSet();
      // The view is given both ids so it can switch the active mark from the old set to the new
      // one.
      marketView.ActivateSet(setId,oldSet.SetID);
    }
  }

  public void CurrentlyUseChessSet()
  {



  }

  /// <summary>
  /// The callback is stored before Close so that it is in place when ExitAnimationComplete runs
  /// after the exit animation.
  /// </summary>
  public void OpenMenuOnAnimationComplete(CallBackDelegate CallBack)
  {
    this.CallBack = CallBack;
    Close();
  }

  public void ExitAnimationComplete()
  {
    if(CallBack!=null)
    {
      CallBack();
    }
    else
    {
      cViewStack.Instance.OpenPreviousScreen();
    }
    // The callback is cleared so that the next close without one goes back to the previous screen.
    CallBack = null;
  }

  public void Close()
  {
    // The view is popped from the stack first, and only then does the view animate out.
    cViewStack.Instance.PopView(market);
    marketView.PlayExitAnimation();
  }






}
