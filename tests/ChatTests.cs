using System;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

/// <summary>The chat-pack market (paged by its arrows) and the chat of a match.</summary>
public class ChatTests : GameTest
{
	static void OpenChatMarket()
	{
		Tap("eRoomSelection.MarketClicked");
		Tap("eMainMarket.ChatMarketClicked");
		// Both taps must land in order: the chat market is reached only through the main market.
		Assert.Equal(GameState.Chat, cGame.Instance.gameState);
	}

	[Fact]
	public void PricedPacksAreBoughtOnceWithCoinsAndGemsAndStayPurchasedInPrefs()
	{
		PlayerPrefs.SetInt(kMasterPrefs.KEY_TOTAL_COINS, 1000);
		StartGame();
		OpenChatMarket();
		Tap("eChat.RightArrowClicked");
		Tap("eChat.BuyClicked");
		Tap("eChat.BuyClicked");
		// Two taps on the same pack take 1000 down to 500 only once: the second purchase is not
		// charged.
		Assert.Equal(500, cPlayer.Instance.GetCoins());
		Assert.Equal(GameState.Chat, cGame.Instance.gameState);

		// The last pack is the end of the carousel: a further arrow keeps it selected.
		Tap("eChat.RightArrowClicked");
		Tap("eChat.RightArrowClicked");
		// This tap lands on the final pack, which is paid in gems.
		Tap("eChat.BuyClicked");
		Assert.Equal(0, cPlayer.Instance.GetGems());
		// The gems the game starts with are spent on that pack, and the coins left by the first
		// purchase are not touched.
		Assert.Equal(500, cPlayer.Instance.GetCoins());

		Restart();
		// Restart reads the purchases back from prefs; they are sorted because the test does not
		// rely on their stored order.
		Assert.Equal(new[] { 2, 3 }, cMasterPrefs.Instance.PurchasedChatPacks.OrderBy(id => id));
	}

	[Fact]
	public void WithoutTheCoinsNothingIsBoughtAndTheCoinsMarketOpens()
	{
		PlayerPrefs.SetInt(kMasterPrefs.KEY_TOTAL_COINS, 100);
		StartGame();
		OpenChatMarket();
		Tap("eChat.RightArrowClicked");
		Tap("eChat.BuyClicked");
		Assert.Equal(100, cPlayer.Instance.GetCoins());
		Assert.DoesNotContain(2, cMasterPrefs.Instance.PurchasedChatPacks);
		// With 100 coins the price cannot be paid: the coins and the owned packs stay as they
		// were, and the game switches to the coins market.
		Assert.Equal(GameState.CoinsMarket, cGame.Instance.gameState);
		Assert.True(OnScreen("Pile of Coins"));
	}

	[Fact]
	public void InAMatchABoughtMessageShowsAndGoesToTheRivalWhileIgnoredRivalChatIsNotShown()
	{
		StartGame();
		// The pack is granted directly, so no market is needed; the ignore toggle in settings is
		// set next, and Escape closes settings.
		cMasterPrefs.Instance.AddChatPack(2);
		Tap("eRoomSelection.SettingsClicked");
		Tap("eSettings.ToggleIgnoreChat");
		Input.PressKey(KeyCode.Escape);
		Run(1f);
		Tap("eRoomInfo#0.RoomSelected");
		RunUntil(() => PhotonNetwork.inRoom);
		PhotonTestPeer.JoinRoom("Rival", new Hashtable { { "Level", 3 }, { "Tropies", 40 }, { "GamesWon", 2 }, { "GamesLost", 1 }, { "ChessSetID", 1 }, { "PictureURL", "" } });
		RunUntil(() => cNetwork.Instance.photonRoom.Opponent != null);
		// The rival's heartbeat with state 1 is what lets gameStarted turn true.
		PhotonTestPeer.RPC("RPCPreLoadState", PhotonTestPeer.Player.ID, 1);
		RunUntil(() => cNetwork.Instance.gameStarted);

		rHud hud = UnityEngine.Object.FindObjectOfType<rHud>();
		Tap("eHud.ChatClicked", 0.2f);
		// The host names taps by index among the found eChatMessage objects, so the index of the
		// cell holding the message is looked up first.
		int nice = Array.FindIndex(UnityEngine.Object.FindObjectsOfType<eChatMessage>(), e => e.chatMessage == "Nice move!");
		Assert.True(nice >= 0);
		Tap("eChatMessage#" + nice + ".ChatMessageClicked");
		Assert.False(hud.chatDialog.activeSelf);
		Assert.True(hud.playerChatMessageObject.activeSelf && OnScreen("Nice move!"));
		// Args[1] of the last chat RPC the rival received carries the chosen text.
		Assert.Equal("Nice move!", PhotonTestPeer.ReceivedRpcs.Last(r => r.Method == kPhoton.RPC_OPPONENT_CHAT_MESSAGE).Args[1]);
		Run(4f);
		// The player's bubble hides again within the 4 s run.
		Assert.False(hud.playerChatMessageObject.activeSelf);

		PhotonTestPeer.RPC("RPCReceiveOpponentChatMessage", PhotonTestPeer.Player.ID, "Good luck");
		Run(0.5f);
		// With ignore chat on, the rival's message never reaches the screen.
		Assert.False(OnScreen("Good luck"));
	}
}
