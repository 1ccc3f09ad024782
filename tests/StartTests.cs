/*
 * Drives a fresh start through the first screens. A first start must reach the tutorial. A
 * finished tutorial must open the room screen with the default coins. The main hud, shown again
 * mid-hide, must stay shown. Escape must step back from the market and then ask before quitting. A
 * room the starting coins cannot pay for must offer the coins market.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void AFirstStartReachesTheTutorial()
	{
		StartGame(tutorialDone: false);
		Assert.Equal(GameState.Tutorial, cGame.Instance.gameState);
		Assert.True(OnScreen("Tap To Continue"));
	}

	[Fact]
	public void WithTheTutorialDoneTheRoomScreenOpensWithTheDefaultCoins()
	{
		StartGame();
		Assert.Equal(GameState.RoomSelection, cGame.Instance.gameState);
		Assert.Equal(cEconomyReader.Instance.DefaultCoin, cPlayer.Instance.GetCoins());
		Assert.True(OnScreen(cEconomyReader.Instance.DefaultCoin.ToString()));
		Assert.True(OnScreen("Regular") && OnScreen("Random") && OnScreen("Scenario"));
	}

	[Fact]
	public void TheMainHudShownAgainWhileItSlidesAwayStaysShown()
	{
		StartGame();
		// The short run leaves the hide under way, so the show call meets a half-finished slide.
		Tap("cMainHud.DeavtiveMainHud", 0.1f);
		Tap("cMainHud.ActiveMainHud");
		Assert.NotNull(Object.FindObjectOfType<rMainHud>());
	}

	[Fact]
	public void TheBackKeyReturnsToThePreviousScreenAndAsksBeforeQuitting()
	{
		StartGame();
		Tap("eRoomSelection.MarketClicked");
		Assert.Equal(GameState.MainMarket, cGame.Instance.gameState);
		Assert.Null(Object.FindObjectOfType<eRoomSelection>());

		Input.PressKey(KeyCode.Escape);
		Run(1f);
		Assert.Equal(GameState.RoomSelection, cGame.Instance.gameState);
		Assert.NotNull(Object.FindObjectOfType<eRoomSelection>());

		// A second Escape on the room screen asks to quit instead of leaving a screen.
		Input.PressKey(KeyCode.Escape);
		Run(1f);
		Assert.True(OnScreen("Do you want to quit the game?"));
		Tap("cCommonDialog.YesClicked");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void ARoomThePlayerCannotAffordOffersTheCoinsMarket()
	{
		StartGame();
		// Room 5 costs more than the default coins, so selecting it raises the out-of-coins
		// dialog.
		Tap("eRoomInfo#5.RoomSelected");
		Assert.True(OnScreen("OUT OF COINS!"));
		Tap("cCommonDialog.YesClicked");
		Assert.Equal(GameState.CoinsMarket, cGame.Instance.gameState);
		Assert.True(OnScreen("Pile of Coins"));
	}
}
