/*
 * Checks that the economy reader loads the shipped Economy.csv into every list it exposes, that it
 * parses prices the same way whatever the current culture, and that a short row aborts the load
 * with an exception. The two later tests change process-wide state (the current culture, the file
 * on disk) and restore it in finally blocks so the tests that follow see the shipped data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest
{
	[Fact]
	public void TheShippedFileFillsEveryList()
	{
		cEconomyReader economy = cEconomyReader.Instance;
		economy.Open();

		Assert.Equal(500, economy.DefaultCoin);
		Assert.Equal(Enumerable.Range(0, 6), economy.RoomList.Select(r => r.ID));
		// The last room's fee is read as -1; the test only pins that value.
		Assert.Equal(-1, economy.RoomList[5].EntryFee);
		Assert.Equal(GameModeType.Scenario, economy.RoomList[2].GamePlayModeType);
		Assert.Equal(10, economy.RoomList[2].InitialReviewTime);
		Assert.True(new[] { GameModeType.Regular, GameModeType.Random, GameModeType.Scenario }.All(m => economy.RoomList.Any(r => r.GamePlayModeType == m)));

		Assert.Equal(1, economy.ChessSetsList[0].SetID);
		Assert.Equal(SetType.Premium, economy.ChessSetsList[2].SetType);
		Assert.Equal(CostType.Gems, economy.ChessSetsList[2].RechargeCostType);
		Assert.Equal(25, economy.LevelProgressList.Count);
		Assert.Equal(300, economy.LevelProgressList[1].TotalXPRequired);
		Assert.Equal(new[] { 1, 2, 3 }, economy.GemsMarketItems.Select(i => i.ID));
		Assert.Equal("com.chess.coins1", economy.CoinMarketItems[0].BundleName);
		Assert.Equal(IAPBannerType.Sale, economy.CoinMarketItems[1].BannerType);
		Assert.Equal(new[] { "Nice move!", "Oops!", "Checkmate incoming!" }, economy.ChatPackList[1].Messages);
		Assert.Equal("Trainer Joe", economy.OpponentsNameList.Last());
		// One texture in ProfilePictures for each opponent name.
		Assert.Equal(economy.OpponentsNameList.Count, Resources.LoadAll<Texture>("ProfilePictures").Length);
		Assert.Equal(3, economy.ScanriosBaseGameList.Count);
		Assert.Equal(4, economy.LoadingTextList.Count);
	}

	[Fact]
	public void PricesAreReadAlikeOnADeviceWithADecimalComma()
	{
		CultureInfo decimalComma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		decimalComma.NumberFormat.NumberDecimalSeparator = ",";
		// With "." as the group separator, a reader that parsed "0.99" with the current culture
		// could get 99 instead of 0.99.
		decimalComma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo deviceCulture = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = decimalComma;
			cEconomyReader.Instance.Open();
		}
		finally
		{
			// Restored even if Open throws, so later tests run under the original culture.
			CultureInfo.CurrentCulture = deviceCulture;
		}
		// 0.99 here proves the price is read independently of the decimal comma set above.
		Assert.Equal(0.99f, cEconomyReader.Instance.CoinMarketItems[0].Price);
	}

	[Fact]
	public void ARowWithTooFewCellsStopsTheLoad()
	{
		string file = Path.Combine(Resources.Root, "Economy.csv");
		string shipped = File.ReadAllText(file);
		try
		{
			// A [ROOMS] section whose one row has just three cells, fewer than a room row needs.
			File.WriteAllText(file, "[ROOMS]\nheading\n0,London,UK\n[END]\n");
			Assert.Throws<IndexOutOfRangeException>(() => cEconomyReader.Instance.Open());
		}
		finally
		{
			// The shipped text is written back whatever happens, since every other test reads this
			// file.
			File.WriteAllText(file, shipped);
		}
	}
}
