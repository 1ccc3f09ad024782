using System.Linq;
using ExitGames.Client.Photon;
using Xunit;

/// <summary>A match against another player: the Photon stand-in's second player joins and speaks through the RPCs.</summary>
public class PhotonMatchTests : GameTest
{
	static cChessBoard Board => cGame.Instance.chessBoard;
	static int Rival => PhotonTestPeer.Player.ID;
	static int Sq(string name) => cChessBoard.SquareIndex(name);
	static PhotonRpc LastSent(string method) => PhotonTestPeer.ReceivedRpcs.Last(r => r.Method == method);

	// The rival's client sends a heartbeat every 0.5 s; without one the player checks its own
	// connection after 2 s of silence.
	new static void Run(float seconds)
	{
		// The time is cut into 0.5 s slices, one heartbeat before each: Run(1.2f) sends three
		// heartbeats and steps 0.5, 0.5 and 0.2 s. Tap calls GameTest.Run, so runs inside a tap
		// send none.
		for (float t = 0; t < seconds; t += 0.5f)
		{
			if (PhotonTestPeer.Player != null)
				PhotonTestPeer.RPC("RPCPreLoadState", Rival, 1);
			// GameTest.Run is named explicitly because this method hides it; calling Run here
			// would recurse.
			GameTest.Run(System.Math.Min(0.5f, seconds - t));
		}
	}

	static void RivalMove(string from, string to, int moveCount, PlayerMoveType type = PlayerMoveType.basic)
	{
		// The sixth argument is the move count, which must match the count the player expects
		// next.
		PhotonTestPeer.RPC("RPCPlayerMove", Rival, Sq(from), Sq(to), -1, -1, moveCount, (int)type, 290);
		Run(0.2f);
	}

	static void PlayerMove(string from, string to)
	{
		// A move is two taps, the piece's square and then the target.
		Tap("cChessBoard.SquareTapped " + from, 0.1f);
		Tap("cChessBoard.SquareTapped " + to, 0.2f);
	}

	// Both boards loaded: the rival's heartbeat says so.
	static void PlayWhenLoaded()
	{
		RunUntil(() => cNetwork.Instance.photonRoom.Opponent != null);
		// At most 60 runs of 0.5 s, i.e. 30 s of heartbeats, before the assert fails.
		for (int i = 0; i < 60 && !cNetwork.Instance.gameStarted; i++)
			Run(0.5f);
		Assert.True(cNetwork.Instance.gameStarted);
	}

	/// <summary>
	/// Shared by the tests for both ways of joining a room.
	/// </summary>
	static readonly Hashtable RivalProperties = new Hashtable { { "Level", 3 }, { "Tropies", 40 }, { "GamesWon", 2 }, { "GamesLost", 1 }, { "ChessSetID", 1 }, { "PictureURL", "" } };

	void StartMatchInOwnRoom()
	{
		StartGame();
		Tap("eRoomInfo#0.RoomSelected");
		RunUntil(() => PhotonNetwork.inRoom);
		PhotonTestPeer.JoinRoom("Rival", RivalProperties);
		PlayWhenLoaded();
	}

	[Fact]
	public void ARivalJoiningThePlayersRoomPlaysMovesUndoAndChatToMate()
	{
		StartMatchInOwnRoom();
		Assert.Equal(cChessBoard.BoardMode.PlayerVsPlayer, Board.Mode);
		Assert.True(cGame.Instance.isPlayerOwnWhite && !cGame.Instance.isOfflineMode);
		Assert.Equal(40, cPlayer.Instance.opponent.Trophies);

		PlayerMove("f2", "f3");
		// The first seven arguments are the sender, both squares, two -1 values, move count 1 and
		// the numeric move type.
		Assert.Equal(new object[] { PhotonNetwork.player.ID, Sq("f2"), Sq("f3"), -1, -1, 1, 0 }, LastSent("RPCPlayerMove").Args.Take(7));
		PhotonTestPeer.RPC("RPCPlayerMoveReceived", Rival, 1, 300, -1, -1);
		RivalMove("e7", "e5", 2);
		// A second RPC with count 2 again must change nothing.
		RivalMove("e7", "e5", 2); // a resent copy is dropped
		Assert.True(Board.PieceAt("e5") == -1 && Board.PlayerCanMove);
		Run(1f);
		// The player acknowledges the rival's move by its count, 2.
		Assert.Equal(2, LastSent("RPCPlayerMoveReceived").Args[1]);

		PlayerMove("g2", "g4");
		PhotonTestPeer.RPC("RPCPlayerMoveReceived", Rival, 3, 300, -1, -1);
		RivalMove("a1", "a1", 4, PlayerMoveType.undo);
		RivalMove("a1", "a1", 4, PlayerMoveType.undo); // its copy must not revert again
		// The undo with count 4 reverts e5 and g4, leaving only f3 with black to move, so the
		// player has to wait.
		Assert.Equal("rnbqkbnr/pppppppp/8/8/8/5P2/PPPPP1PP/RNBQKBNR b KQkq -", Board.Position);
		Assert.False(Board.PlayerCanMove);

		PhotonTestPeer.RPC("RPCReceiveOpponentChatMessage", Rival, "Good luck");
		Run(0.5f);
		// Chat is shown here because this test never turns on ignore chat.
		Assert.True(OnScreen("Good luck"));

		RivalMove("e7", "e5", 5);
		PlayerMove("g2", "g4");
		// Moves 5 to 7 are f3, e5, g4 and Qh4: mate against the white player.
		RivalMove("d8", "h4", 7);
		Assert.Equal(MatchResult.PlayerLost, cGame.Instance.matchResult);
		Assert.Equal(MatchResultType.CheckMate, cGame.Instance.matchResultType);
		Run(1f);
		// The rival reads (1 lost, 2 checkmate) as its own win by mate.
		Assert.Equal(new object[] { 1, 2 }, LastSent("RPCPlayerMoveReceived").Args.Skip(3));
	}

	[Fact]
	public void InARoomTheRivalMadeThePlayerIsBlackAndTakesTheRivalsReportedMate()
	{
		StartGame();
		// The room is the rival's, so the player joins it as black and cannot move until the rival
		// has moved.
		PhotonTestPeer.HostRoom("rival-room", new Hashtable { { "Level", 0 } }, "Rival", RivalProperties);
		Tap("eRoomInfo#0.RoomSelected");
		PlayWhenLoaded();
		Assert.False(cGame.Instance.isPlayerOwnWhite || Board.PlayerCanMove);
		RivalMove("e2", "e4", 1);
		Assert.True(Board.PlayerCanMove);

		// Read as the player's own reports are: 0 means the sender won and 2 means checkmate, so
		// the player ends lost by mate.
		PhotonTestPeer.RPC("RPCPlayerMoveReceived", Rival, 1, 300, 0, 2);
		Run(0.2f);
		Assert.Equal(MatchResult.PlayerLost, cGame.Instance.matchResult);
		Assert.Equal(MatchResultType.CheckMate, cGame.Instance.matchResultType);
	}

	[Fact]
	public void TheReconnectCountdownRunsWhileThePlayerIsOfflineAndEndsWithTheHud()
	{
		StartMatchInOwnRoom();
		cNetwork.Instance.OpponentStateChanged(kPhoton.OPPONENT_STATE.Offline);
		cGame.Instance.GamePlayerStateChanged(GameConnectionState.Offline);
		// GameTest.Run sends no heartbeat, so the rival stays silent while both are marked
		// offline.
		GameTest.Run(1f);
		// The rival is back while the player is still offline.
		cNetwork.Instance.OpponentStateChanged(kPhoton.OPPONENT_STATE.Connected);
		UnityEngine.UI.Text remaining = UnityEngine.Object.FindObjectOfType<rHud>().remainingTime;
		string shown = remaining.text;
		GameTest.Run(2f);
		// The countdown text keeps changing while the player is offline, even though the rival is
		// back.
		Assert.NotEqual(shown, remaining.text);

		cHud.Instance.Close();
		shown = remaining.text;
		GameTest.Run(2f);
		// After the hud closes the countdown text stops changing.
		Assert.Equal(shown, remaining.text);
	}

	[Fact]
	public void ARivalAnsweringBeforeItsHeartbeatStillLetsThePlayersNextMoveOut()
	{
		StartMatchInOwnRoom();
		PlayerMove("e2", "e4");
		RivalMove("e7", "e5", 2);
		// The rival's heartbeat now carries its own count.
		PhotonTestPeer.RPC("RPCPlayerMoveReceived", Rival, 2, 300, -1, -1);
		Run(0.5f);
		PlayerMove("d2", "d4");
		Run(1f);
		// The player's next move still leaves, carrying count 3.
		Assert.Equal(3, LastSent("RPCPlayerMove").Args[5]);
	}

	[Fact]
	public void AnIllegalRivalMoveEndsAsHacking()
	{
		StartMatchInOwnRoom();
		PlayerMove("e2", "e4");
		// A pawn cannot go from e7 to e3, so the match ends as a hacking draw.
		RivalMove("e7", "e3", 2);
		Assert.Equal(MatchResult.Draw, cGame.Instance.matchResult);
		Assert.Equal(MatchResultType.Hacking, cGame.Instance.matchResultType);
	}

	[Fact]
	public void TheRivalDroppingMidGameWinsItForThePlayerAndOnItsReturnItHearsSo()
	{
		StartMatchInOwnRoom();
		PlayerMove("e2", "e4");
		// The rival leaves but stays in the room as inactive, so it can come back.
		PhotonTestPeer.LeaveRoom(inactive: true);
		Run(0.5f);
		Assert.Equal(MatchResult.PlayerWon, cGame.Instance.matchResult);
		Assert.Equal(MatchResultType.Disconnected, cGame.Instance.matchResultType);
		Assert.True(OnScreen("Opponent Left"));

		// A rival that dropped and returns is told the result by the player's heartbeat.
		PhotonTestPeer.ReceivedRpcs.Clear();
		PhotonTestPeer.ReturnToRoom();
		// GameTest.Run sends no rival heartbeat, so the RPC checked next is the player's own
		// heartbeat.
		GameTest.Run(1.5f);
		// (0, 3) is the player's report that it won by disconnection.
		Assert.Equal(new object[] { 0, 3 }, LastSent("RPCPlayerMoveReceived").Args.Skip(3));
	}
}
