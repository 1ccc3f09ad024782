/*
 * Drives the settings, profile, video reward, sign-in reward and support buttons from the room
 * screen or the in-game hud, then checks prefs, coins, gems and which dialogs exist. Several tests
 * read counters or balances before a tap and compare them after it, so that each reward or opening
 * is proved to happen exactly once.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Issue 13: settings, profile, rewards and support, from their buttons.</summary>
public class SettingsTests : GameTest
{
	[Fact]
	public void ToggledSettingsAreKeptInPrefsAndShown()
	{
		StartGame();
		Tap("eRoomSelection.SettingsClicked");
		foreach (string toggle in new[] { "ToggleMusic", "ToggleSfx", "ToggleVibration", "ToggleNotification", "ToggleIgnoreChat" })
			Tap("eSettings." + toggle, 0.1f);
		rSettings refs = Object.FindObjectOfType<rSettings>();
		Assert.True(refs.musicOFF.activeSelf && refs.sfxOFF.activeSelf && refs.vibrationOFF.activeSelf && refs.notificationOFF.activeSelf);
		Tap("eSettings.CloseClicked");
		Assert.Null(Object.FindObjectOfType<rSettings>());

		// The checks after Restart read the toggled values back through cMasterPrefs, and then
		// through the reopened dialog.
		Restart();
		cMasterPrefs prefs = cMasterPrefs.Instance;
		// Each toggle was tapped once, so the first four settings must now be off and ignore-chat
		// must be on.
		Assert.False(prefs.Music || prefs.Sfx || prefs.Vibration || prefs.Notification);
		Assert.True(prefs.IgnoreChat);
		Tap("eRoomSelection.SettingsClicked");
		Assert.True(Object.FindObjectOfType<rSettings>().musicOFF.activeSelf);
	}

	[Fact]
	public void SettingsClosedInAGameLeaveTheResultScreenToTheRooms()
	{
		StartGame();
		Tap("eRoomInfo#0.RoomSelected");
		RunUntil(() => cGame.Instance.gameState == GameState.GamePlay);
		Tap("eHud.SettingsClicked");
		// The label names the mode the switch leads to: it reads 2D MODE, and the tap turns
		// GameMode3D off.
		Assert.Equal("2D MODE", Object.FindObjectOfType<rSettings>().toggle2D3DText.text);
		// The 2D/3D switch applies at once and closes the dialog.
		Tap("eSettings.Toggle2D3D");
		Assert.False(cMasterPrefs.Instance.GameMode3D);
		Assert.Null(Object.FindObjectOfType<rSettings>());

		// The win is forced here instead of played out, so only the result screen's close path is
		// exercised.
		cGame.Instance.GameResult(MatchResult.PlayerWon, MatchResultType.CheckMate);
		RunUntil(() => OnScreen("DONE"));
		Tap("eMatchMaking.CloseButtonClicked", 3f);
		Assert.Equal(GameState.RoomSelection, cGame.Instance.gameState);
		Assert.NotNull(Object.FindObjectOfType<eRoomSelection>());
	}

	[Fact]
	public void TheProfileShowsEachStatInItsPlaceAndCloses()
	{
		StartGame();
		// This is set before the profile opens, so the dialog must read it when shown. The 1200
		// trophies come from a fresh start.
		cMasterPrefs.Instance.CheckMateWins = 3;
		Tap("eRoomSelection.PlayerPictureClicked");
		rPlayer refs = Object.FindObjectOfType<rPlayer>();
		Assert.Equal("1200", refs.tropies.text);
		Assert.Equal("3", refs.checkmate.text);
		Tap("ePlayer.CloseButtonClicked");
		Assert.Null(Object.FindObjectOfType<rPlayer>());
	}

	[Fact]
	public void AFinishedVideoPaysItsRewardOnce()
	{
		StartGame();
		int shown = Advertisement.Shown.Count;
		Tap("eRoomSelection.ShowVideo", 3f);
		Assert.Equal(shown + 1, Advertisement.Shown.Count);
		// The balance expected here is 500 plus one reward, which proves the finished video paid
		// exactly once.
		Assert.Equal(500 + kAds.kAdsReward, cPlayer.Instance.GetCoins());

		Tap("eRoomSelection.MarketClicked");
		Tap("eMainMarket.AdsClicked", 3f);
		// The market's video adds a second reward, giving 500 + 2 × kAdsReward.
		Assert.Equal(500 + 2 * kAds.kAdsReward, cPlayer.Instance.GetCoins());

		// The ads' state reaches a screen only while it is shown.
		Tap("cRoomSelection.SetAdsObject");
		Input.PressKey(KeyCode.Escape);
		Run(1f);
		Assert.NotNull(Object.FindObjectOfType<eRoomSelection>());
		// With the market closed by Escape, its handler now runs while its screen is not shown.
		Tap("cMainMarket.SetAdsObject");
	}

	[Fact]
	public void FacebookPaysASignedInUserOnceAndACancelledLoginNothing()
	{
		StartGame();
		string guest = cPlayer.Instance.player.Name;
		// With no one signed in, the tap pays no gems and keeps the guest name.
		Tap("eRoomSelection.FacebookClicked");
		Assert.Equal(10, cPlayer.Instance.player.TotalGems);
		Assert.Equal(guest, cPlayer.Instance.player.Name);

		try
		{
			FB.TestSignIn("42", "Ada Lovelace", null);
			Tap("eRoomSelection.FacebookClicked");
			Assert.Equal(10 + cEconomyReader.Instance.FacebookLoginReward, cPlayer.Instance.player.TotalGems);
			Assert.Equal("Ada Lovelace", cMasterPrefs.Instance.PlayerName);
			// A second tap while signed in must leave the gem total unchanged.
			Tap("eRoomSelection.FacebookClicked");
			Assert.Equal(10 + cEconomyReader.Instance.FacebookLoginReward, cPlayer.Instance.player.TotalGems);
		}
		finally
		{
			// The sign-in is cleared in finally so it cannot carry into later tests, even when an
			// assert fails.
			FB.TestSignIn(null, null, null);
		}
	}

	[Fact]
	public void FeedbackOpensSupport()
	{
		StartGame();
		// The count is compared before and after, so a single tap must open support exactly once.
		int opened = Helpshift.HelpshiftSdk.Opened.Count;
		Tap("eRoomSelection.FeedbackClicked");
		Assert.Equal(opened + 1, Helpshift.HelpshiftSdk.Opened.Count);
	}
}
