using UnityEngine;
using Xunit;

/// <summary>Issue 8: results and progression (payout, trophies, XP and levels).</summary>
public class ProgressionTests : GameTest
{
	/// <summary>Plays London (Regular: fee 100, prize 200, WinXP 50, LostXP 10) against the engine to the given end.</summary>
	void PlayLondon(MatchResult result)
	{
		Tap("eRoomInfo#0.RoomSelected");
		RunUntil(() => cGame.Instance.gameState == GameState.GamePlay);
		Run(2f);
		// What the board calls when a king is mated.
		cGame.Instance.GameResult(result, MatchResultType.CheckMate);
		RunUntil(() => OnScreen("DONE"));
		// Until the XP bar has filled and the level-up check has run.
		Run(12f);
	}

	[Fact]
	public void FinishedGamesPayOutAreKeptAndRaiseTheLevel()
	{
		StartGame();
		cPlayer p = cPlayer.Instance;

		PlayLondon(MatchResult.PlayerWon);
		// 500 - 100 stake + 200 prize + the default set's checkmate bonus (1 x 50).
		Assert.Equal(650, p.GetCoins());
		Assert.Equal(50, p.GetXP());
		int afterWin = p.player.Trophies;
		Assert.True(afterWin > 1200);
		Assert.True(OnScreen(afterWin.ToString()));
		Assert.Equal(1, p.GetLevel());
		Tap("eMatchMaking.CloseButtonClicked", 3f);
		Assert.Equal(GameState.RoomSelection, cGame.Instance.gameState);

		PlayLondon(MatchResult.PlayerLost);
		Assert.Equal(550, p.GetCoins());
		Assert.Equal(60, p.GetXP());
		Assert.True(p.player.Trophies < afterWin);
		Assert.Equal(1, p.GetLevel());
		Tap("eMatchMaking.CloseButtonClicked", 3f);

		PlayLondon(MatchResult.PlayerWon);
		Assert.Equal(110, p.GetXP());
		Assert.Equal(2, p.GetLevel());
		int trophies = p.player.Trophies;
		Tap("eMatchMaking.CloseButtonClicked", 3f);

		Restart();
		Assert.Equal(2, cPlayer.Instance.GetLevel());
		Assert.Equal(110, cPlayer.Instance.GetXP());
		Assert.Equal(700, cPlayer.Instance.GetCoins());
		Assert.Equal(trophies, cPlayer.Instance.player.Trophies);
		Assert.Equal(2, cPlayer.Instance.player.GamesWon);
		Assert.Equal(1, cPlayer.Instance.player.GamesLost);
		Assert.Equal("2", Object.FindObjectOfType<rRoomSelection>().level.text);
	}

	[Fact]
	public void TrophiesFollowTheEloFormula()
	{
		cEloRating elo = cEloRating.Instance;
		// Expected score of 1200 against 1400 is 0.24: a win is worth 32 x 0.76, a loss 32 x 0.24.
		Assert.Equal(24, elo.TrophiesCalculate(1200, 1400, true));
		Assert.Equal(8, elo.TrophiesCalculate(1200, 1000, true));
		Assert.Equal(8, elo.TrophiesCalculate(1200, 1400, false));
		Assert.Equal(24, elo.TrophiesCalculate(1200, 1000, false));
		Assert.Equal(16, elo.TrophiesCalculate(1500, 1500, true));
	}

	[Fact]
	public void XPAcrossALevelBoundaryRaisesTheLevelOnce()
	{
		StartGame();
		cPlayer p = cPlayer.Instance;
		p.AddXP(90);
		cLevelProgression.Instance.CheckForLevelUp();
		Assert.Equal(1, p.GetLevel());
		Assert.Equal(10, cLevelProgression.Instance.XPRequiredForNextLevel());

		p.AddXP(20);
		cLevelProgression.Instance.CheckForLevelUp();
		cLevelProgression.Instance.CheckForLevelUp();
		Assert.Equal(2, p.GetLevel());
		Assert.Equal(200, cLevelProgression.Instance.XPForLevel());
		Assert.Equal(190, cLevelProgression.Instance.XPRequiredForNextLevel());

		// Enough XP for several levels at once reaches the right one and its rank: 2100 completes level 6, so level 7, Amateur.
		p.AddXP(2100 - 110);
		cLevelProgression.Instance.CheckForLevelUp();
		Assert.Equal(7, p.GetLevel());
		Assert.Equal("Amateur", p.player.Rank);
		Assert.Equal(7, cMasterPrefs.Instance.PlayerLevel);
	}

	[Fact]
	public void TheEngineOpponentGetsOnlyUnlockedSetsAndNeverTheTrainersPicture()
	{
		StartGame();
		cPlayer p = cPlayer.Instance;
		p.player.Level = 25;
		var sets = cMarket.Instance.standardSetList;
		for (int n = 0; n < 100; n++)
		{
			p.LoadAIData();
			Assert.Contains(sets, s => s.SetID == p.opponent.ChessSetID);
			Assert.NotEqual("Trainer Joe", p.opponent.Name);
		}
	}
}
