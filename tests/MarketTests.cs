/*
 * Exercises the chess-set and gem markets through the host's taps: buying sets with coins or gems,
 * a gem shortfall that redirects to the gems market, a gem set's recharge after a restart, a
 * recycled list cell redrawing its battery, and a store purchase that is granted only when paid.
 * The cell helpers turn a set or pack id into the indexed name the host uses for a tap, so they
 * must run while that market view is shown.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MarketTests : GameTest
{
	/// <summary>"eMarketItem#n" of the shown cell for the set, as the host names it.</summary>
	static string SetCell(int setId) =>
		"eMarketItem#" + Array.FindIndex(UnityEngine.Object.FindObjectsOfType<eMarketItem>(), e => e.marketItemRef.setId == setId);

	static string GemPack(int id) =>
		"eGemMarketItem#" + Array.FindIndex(UnityEngine.Object.FindObjectsOfType<eGemMarketItem>(), e => e.GetComponent<rGemMarketItem>() != null && e.GetComponent<rGemMarketItem>().id == id);

	static void OpenSetsMarket()
	{
		Tap("eRoomSelection.MarketClicked");
		Tap("eMainMarket.ChessSetsMarketClicked");
	}

	[Fact]
	public void ASetIsBoughtWithCoinsAndAGemShortfallBuysNothingButOpensTheGemsMarket()
	{
		StartGame();
		OpenSetsMarket();
		Tap(SetCell(2) + ".BuyButtonClicked", 3f);
		Assert.True(cChessSet.Instance.IsChesssetPurchased(2));
		// Set 2 costs 300 of the 500 starting coins; the 10 gems are untouched.
		Assert.Equal(200, cPlayer.Instance.GetCoins());
		Assert.Equal(10, cPlayer.Instance.GetGems());
		// A purchased set becomes the current one.
		Assert.Equal(2, cChessSet.Instance.GetCurrentChessSet().SetID);

		Tap("eMarket.PremiumTabClicked");
		Tap(SetCell(9) + ".BuyButtonClicked");
		Assert.False(cChessSet.Instance.IsChesssetPurchased(9));
		Assert.Equal(10, cPlayer.Instance.GetGems());
		// With 10 gems set 9 cannot be paid: nothing is bought, and the game switches to the gems
		// market.
		Assert.Equal(GameState.GemsMarket, cGame.Instance.gameState);
		Assert.True(OnScreen("Handful of Gems"));
	}

	[Fact]
	public void AGemSetIsBoughtWithGemsAndAfterARestartItsRechargeIsStillChargedInGems()
	{
		PlayerPrefs.SetInt(kMasterPrefs.KEY_TOTAL_GEMS, 30);
		StartGame();
		OpenSetsMarket();
		Tap("eMarket.PremiumTabClicked");
		Tap(SetCell(9) + ".BuyButtonClicked", 3f);
		Assert.True(cChessSet.Instance.IsChesssetPurchased(9));
		// 30 gems minus 20 for set 9 leaves 10; coins stay at 500.
		Assert.Equal(10, cPlayer.Instance.GetGems());
		Assert.Equal(500, cPlayer.Instance.GetCoins());
		// Set 9 is current after its purchase, so these five games drain its energy.
		for (int game = 0; game < 5; game++)
			cChessSet.Instance.ConsumeEnergy();

		Restart();
		OpenSetsMarket();
		Tap("eMarket.MySetsTabClicked");
		Tap(SetCell(9) + ".RechargeButtonClicked");
		Assert.Equal(20, cChessSet.Instance.GetChessSetFromInventory(9).Energy);
		// The recharge takes 5 of the 10 gems and no coins, so the gem cost type survived the
		// restart.
		Assert.Equal(5, cPlayer.Instance.GetGems());
		Assert.Equal(500, cPlayer.Instance.GetCoins());
		Assert.True(OnScreen("20/ 20"));
	}

	[Fact]
	public void ACellBoundAgainShowsTheBatteryOfItsNewSet()
	{
		StartGame();
		OpenSetsMarket();
		Tap(SetCell(2) + ".BuyButtonClicked", 3f);
		// Eight games drain set 2, the current set after purchase, until its battery shows red.
		for (int game = 0; game < 8; game++)
			cChessSet.Instance.ConsumeEnergy();

		// A cell showing Classic's red battery is bound again to the full Default set, as the list
		// does when it reuses a cell.
		Tap("eMarket.MySetsTabClicked");
		cMarketView view = UnityEngine.Object.FindObjectOfType<cMarketView>();
		rMarketItem cell = (rMarketItem)view.mySetsView.GetCellAtRow(1);
		Assert.True(cell.battryRedCell.activeSelf);
		// Rebinding to data index 0 must clear the red battery left from the cell's previous set.
		view.LoadMySetsItemsData(0, cell);
		Assert.False(cell.battryRedCell.activeSelf);

		Tap("eMarket.StandardTabClicked");
		cell = (rMarketItem)view.standardView.GetCellAtRow(1);
		Assert.True(cell.battryRedCell.activeSelf);
		view.LoadStandardSetsItemsData(0, cell);
		Assert.False(cell.battryRedCell.activeSelf);
	}

	[Fact]
	public void APaidGemPackGrantsItsGemsOnceAndAnUnpaidOneGrantsNothing()
	{
		StartGame();
		Tap("eMainHud.CoinsButtonClicked");
		Assert.True(OnScreen("Pile of Coins"));
		Tap("eMainHud.GemsButtonClicked");
		Assert.Equal(GameState.GemsMarket, cGame.Instance.gameState);
		try
		{
			StandardPurchasingModule.TestPaid = true;
			Tap(GemPack(1) + ".BuyGems", 5f);
		}
		finally
		{
			StandardPurchasingModule.TestPaid = false;
		}
		Assert.Equal(20, cPlayer.Instance.GetGems());
		// After the grant nothing is left pending, so the 10 gems are added once: 10 at start, 20
		// now.
		Assert.Null(cMasterPrefs.Instance.PendingPurchase);

		Tap(GemPack(1) + ".BuyGems", 5f);
		Assert.Equal(20, cPlayer.Instance.GetGems());
		// Unpaid, the second attempt grants nothing and shows a failure message.
		Assert.True(OnScreen("Purchase failed"));
	}
}
