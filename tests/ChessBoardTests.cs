/*
 * Drives the board of a real engine match through the host's tap handlers and loop, then checks
 * rule outcomes, the engine's replies and HUD undo. StartMatch enters the Regular room and keeps
 * its board; SetUp then loads a FEN position on that same board and sets mode and sides, so one
 * test can try several positions without a new match. Play taps from and to squares as the player,
 * while Opponent hands a move straight to OpponentMove as if the other side made it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The board's rules and its engine, on the board of an engine match started from the Regular
/// room; results are read from cGame as cGameOver shows them.
/// </summary>
public class ChessBoardTests : GameTest
{
	/// <summary>
	/// Stays null until StartMatch runs; SetUp uses that to start the match only once per test
	/// instance.
	/// </summary>
	cChessBoard board;

	/// <summary>Taps the Regular room and waits for the engine match to hand the player the move.</summary>
	void StartMatch()
	{
		StartGame();
		Tap("eRoomInfo#0.RoomSelected");
		// Waiting on PlayerCanMove as well means a test begins only once the board accepts the
		// player's input.
		RunUntil(() => cGame.Instance.chessBoard != null && cGame.Instance.chessBoard.PlayerCanMove);
		board = cGame.Instance.chessBoard;
	}

	/// <summary>Starts a match once, then sets the position with the player on the given side.</summary>
	void SetUp(string fen, cChessBoard.BoardMode mode = cChessBoard.BoardMode.PlayerVsPlayer, bool playerWhite = true)
	{
		if (board == null)
			StartMatch();
		board.Mode = mode;
		cGame.Instance.isPlayerOwnWhite = playerWhite;
		board.PlayScenarioChessGame(fen);
		// The player moves first only when the FEN's side to move matches the player's colour; for
		// example, playerWhite false with " w" gives false, so the opponent opens, as in the
		// fool's mate test.
		board.playerMove = playerWhite == fen.Contains(" w");
	}

	void Play(params string[] moves)
	{
		foreach (string move in moves)
		{
			// Each move is four characters such as "e2e4", sent as a tap on the origin square,
			// then on the target.
			board.SquareTapped(move.Substring(0, 2));
			board.SquareTapped(move.Substring(2, 2));
		}
	}

	/// <summary>
	/// Square names are turned into indices and passed as a cMove, so this skips the tap handlers
	/// entirely.
	/// </summary>
	void Opponent(string from, string to) =>
		board.OpponentMove(new cMove((byte)cChessBoard.SquareIndex(from), (byte)cChessBoard.SquareIndex(to)));

	static void AssertResult(MatchResult result, MatchResultType type)
	{
		Assert.Equal(GameState.GameOver, cGame.Instance.gameState);
		Assert.Equal(result, cGame.Instance.matchResult);
		Assert.Equal(type, cGame.Instance.matchResultType);
	}

	[Fact]
	public void AnEngineMatchFromTheRoomTapPlaysToTheResultScreen()
	{
		StartMatch();
		Tap("eHud.ShowHintClicked");
		Assert.Contains(Program.ScreenTexts(), t => t.Contains("HINT: "));

		// Lines the Regular room's engine answers with a mate: 1.b3 Nc6 2.Bb2 d5 3.f3 e5 4.g4 Qh4#,
		// and as black 1.Nc3 Nc6 2.Nf3 Rb8 3.e4 g5 4.Nxg5 f6 5.Qh5#.
		string[] line = cGame.Instance.isPlayerOwnWhite ? new[] { "b2b3", "c1b2", "f2f3", "g2g4" } : new[] { "b8c6", "a8b8", "g7g5", "f7f6" };
		foreach (string move in line)
		{
			Play(move);
			// After each player move the loop runs until the engine has answered or the game has
			// ended.
			RunUntil(() => board.PlayerCanMove || cGame.Instance.gameState == GameState.GameOver);
		}
		AssertResult(MatchResult.PlayerLost, MatchResultType.CheckMate);
		Assert.True(OnScreen("Points :"));

		RunUntil(() => OnScreen("DONE"));
		Tap("eMatchMaking.CloseButtonClicked");
		Assert.Equal(GameState.RoomSelection, cGame.Instance.gameState);
	}

	[Fact]
	public void TheOpponentsFoolsMateLosesToTheBlackQueen()
	{
		SetUp("rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq -", playerWhite: false);
		Opponent("f2", "f3");
		Play("e7e5");
		Opponent("g2", "g4");
		Play("d8h4");
		AssertResult(MatchResult.PlayerWon, MatchResultType.CheckMate);
	}

	[Fact]
	public void AKingWithNoMoveAndNoCheckIsAStalemate()
	{
		SetUp("7k/8/6Q1/8/8/8/8/K7 w - -");
		Play("g6f7");
		AssertResult(MatchResult.Draw, MatchResultType.StaleMate);
	}

	[Fact]
	public void AMoveThatIsNotLegalFromTheOpponentEndsTheGameAsHacking()
	{
		SetUp("rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq -");
		Play("e2e4");
		// No black piece can reach e4 from e7 in one move, so this move is not legal.
		Opponent("e7", "e4");
		AssertResult(MatchResult.Draw, MatchResultType.Hacking);
	}

	[Fact]
	public void TheThirdTimeThePositionComesBackIsADraw()
	{
		SetUp("rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq -");
		// Two knight round trips bring the starting position back a third time.
		for (int i = 0; i < 2; i++)
		{
			Play("g1f3");
			Opponent("g8", "f6");
			Play("f3g1");
			Opponent("f6", "g8");
		}
		AssertResult(MatchResult.Draw, MatchResultType.RepeatMoves);
	}

	[Fact]
	public void CastlingEnPassantAndPromotionComeFromBareSquares()
	{
		SetUp("r3k2r/p6p/8/8/3p4/8/2P3PP/R3K2R w KQkq -");
		Play("e1g1");
		Opponent("e8", "c8");
		Assert.Equal("2kr3r/p6p/8/8/3p4/8/2P3PP/R4RK1 w - -", board.Position);
		Play("c2c4");
		Opponent("d4", "c3");
		// After the en passant capture the black pawn stands on c3 and c4 is left empty.
		Assert.Equal(-1, board.PieceAt("c3"));
		Assert.Equal(0, board.PieceAt("c4"));

		SetUp("8/1P5k/8/8/8/8/6p1/K7 w - -");
		Play("b7b8");
		Opponent("g2", "g1");
		// Both pawns promote from a plain two-square tap, with no piece chosen.
		Assert.Equal(5, board.PieceAt("b8"));
		Assert.Equal(-5, board.PieceAt("g1"));
	}

	[Fact]
	public void TheEngineTakesAHangingQueenAndMatesInOne()
	{
		SetUp("4k3/8/8/3r4/8/3Q4/8/4K3 b - -", cChessBoard.BoardMode.PlayerVsEngine);
		// One second gives the engine time to reply; the black piece from d5 should now stand on
		// d3.
		Run(1f);
		Assert.Equal(-2, board.PieceAt("d3"));
		Assert.True(board.PlayerCanMove);

		SetUp("6k1/5ppp/8/8/8/8/8/K2R4 w - -", cChessBoard.BoardMode.EngineVsPlayer, false);
		Run(1f);
		Assert.Equal(2, board.PieceAt("d8"));
		AssertResult(MatchResult.PlayerLost, MatchResultType.CheckMate);
	}

	[Fact]
	public void UndoFromTheHudRestoresThePositionBeforeThePlayersMove()
	{
		SetUp("rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq -", cChessBoard.BoardMode.PlayerVsEngine);
		string start = board.Position;
		int undos = cChessSet.Instance.GetUndoCount();
		Play("e2e4");
		Run(1f);
		Assert.NotEqual(start, board.Position);
		Assert.True(board.PlayerCanMove);
		Tap("eHud.UndoMoveClicked");
		Assert.Equal(start, board.Position);
		// The undo uses up one of cChessSet's remaining undos.
		Assert.Equal(undos - 1, cChessSet.Instance.GetUndoCount());
	}
}
