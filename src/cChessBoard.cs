/*
 * Runs a chess game on a 64-square board. The position lives in board, whiteToMove, castling and
 * enPassant, and every change goes through Make and Unmake, which push and pop history so that a
 * move can be tried and taken back. GenerateLegalMoves takes each piece's pseudo-legal Targets and
 * lets cMoveSet turn them into moves with positional values. It then drops any move that leaves
 * the mover's king attacked. Player taps, opponent moves and engine replies all end in PlayMove,
 * which updates the board and the piece objects, and then CheckGameEnd reports mate, stalemate or
 * threefold repetition. After any bulk change to board, BuildPieces must run, as StartPosition and
 * RevertLastMove both do.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The board at the root of the "Chessboard" prefab: position, rules, the player's taps, the
/// opponent's and the engine's moves. Squares are bytes 0 = a8 ... 63 = h1 (row 0 is rank 8) and
/// also names such as "e2"; pieces are sbyte codes, sign = colour (white positive), 1 pawn, 2 rook,
/// 3 knight, 4 bishop, 5 queen, 6 king. White always moves first.
/// </summary>
public class cChessBoard : MonoBehaviour
{
	/// <summary>
	/// Decides which colour the player holds (see PlayerIsWhite) and whether Update lets the engine
	/// reply; in PlayerVsPlayer the engine never moves on its own.
	/// </summary>
	public enum BoardMode
	{
		PlayerVsPlayer = 0,
		PlayerVsEngine,
		EngineVsPlayer
	}

	/// <summary>
	/// One entry of the Make/Unmake stack: the move, the code that stood on its from square (so a
	/// promotion is undone back to a pawn), and the castling and en passant state from before the
	/// move.
	/// </summary>
	class Record
	{
		public cMove move;
		public sbyte moved;
		public int castling;
		public int enPassant;
	}

	/// <summary>
	/// Score of a mate. Search subtracts the ply from it, so a nearer mate counts as worse for the
	/// side being mated and better for the side giving it.
	/// </summary>
	const int MateScore = 100000;
	/// <summary>
	/// Pause before the engine answers, so the player's move animation (MoveAnimationTime) finishes
	/// first.
	/// </summary>
	const float EngineReplyDelay = 0.5f;
	const float MoveAnimationTime = 0.2f;
	// Material by code magnitude: none, pawn, rook, knight, bishop, queen, king.
	static readonly int[] pieceValues = { 0, 100, 500, 320, 330, 900, 0 };
	/// <summary>
	/// Steps are (row, file) deltas. The king and knight tables are used one step deep; the rook
	/// and bishop tables slide until blocked.
	/// </summary>
	static readonly int[,] knightSteps = { { 1, 2 }, { 2, 1 }, { 2, -1 }, { 1, -2 }, { -1, -2 }, { -2, -1 }, { -2, 1 }, { -1, 2 } };
	static readonly int[,] kingSteps = { { 1, 0 }, { 1, 1 }, { 0, 1 }, { -1, 1 }, { -1, 0 }, { -1, -1 }, { 0, -1 }, { 1, -1 } };
	static readonly int[,] rookSteps = { { 1, 0 }, { -1, 0 }, { 0, 1 }, { 0, -1 } };
	static readonly int[,] bishopSteps = { { 1, 1 }, { 1, -1 }, { -1, 1 }, { -1, -1 } };

	public BoardMode Mode { get; set; }
	/// <summary>
	/// Counts the plies played through SquareTapped and PlayOpponentMove by both sides; the
	/// player's moves are sent with this count.
	/// </summary>
	public int movesCount { get; set; }
	/// <summary>
	/// Set when the player moves and cleared by StartPosition; CanRevertLastMove also checks the
	/// history length.
	/// </summary>
	public bool _playerCanUndo;
	/// <summary>
	/// Open overwrites this from the room's difficulty, giving a value from 2 to 4.
	/// </summary>
	public int searchDepth = 3;
	public cMove suggestedMove { get; private set; }

	/// <summary>
	/// Piece codes indexed by square; StartPosition replaces the whole array with the setup it is
	/// given.
	/// </summary>
	sbyte[] board = new sbyte[64];
	bool whiteToMove = true;
	// Castling rights: 1 white king side, 2 white queen side, 4 black king side, 8 black queen side.
	int castling;
	/// <summary>
	/// The square a pawn may capture onto en passant, or -1 when there is none. Make sets it only
	/// right after a double pawn step.
	/// </summary>
	int enPassant = -1;
	/// <summary>
	/// Stack of Make records. Search pushes and pops entries as it explores, while outside a search
	/// it holds every ply played since the start position.
	/// </summary>
	List<Record> history = new List<Record>();
	/// <summary>
	/// One PositionKey for each position actually reached (the start plus each PlayMove);
	/// repetition is counted from these keys. Search never adds to this list.
	/// </summary>
	List<string> positions = new List<string>();
	/// <summary>
	/// False until playerMove is first set, which keeps both player taps and Update's engine idle
	/// after a new position is laid out.
	/// </summary>
	bool started;
	bool gameOver;
	/// <summary>
	/// Guards Update so that only one EngineReply coroutine is pending at a time.
	/// </summary>
	bool engineThinking;
	float animationEndTime;
	/// <summary>
	/// Square of the player's selected piece, or -1 when nothing is selected.
	/// </summary>
	int selectedSquare = -1;
	/// <summary>
	/// Piece objects indexed by the square they stand on. PlayMove and BuildPieces keep this array
	/// in step with board.
	/// </summary>
	cChessPiece[] pieces = new cChessPiece[64];
	GameObject glow;

	bool _playerMove;
	/// <summary>True on the player's turn. The first set (cGame.StartGame) starts the game.</summary>
	public bool playerMove
	{
		get { return _playerMove; }
		set
		{
			_playerMove = value;
			started = true;
		}
	}

	public bool PlayerCanMove
	{
		// The player can move only on their own colour's turn. For example, in EngineVsPlayer the
		// player is black, so this stays false while whiteToMove is true.
		get { return _playerMove && started && !gameOver && whiteToMove == PlayerIsWhite; }
	}

	public bool IsAnimationComplete
	{
		get { return Time.time >= animationEndTime; }
	}

	bool PlayerIsWhite
	{
		get
		{
			if (Mode == BoardMode.PlayerVsEngine)
				return true;
			if (Mode == BoardMode.EngineVsPlayer)
				return false;
			return Singleton<cGame>.Instance.isPlayerOwnWhite;
		}
	}

	#region SETUP
	public void Open()
	{
		mRoom room = Singleton<cRoomSelection>.Instance.GetSelectedRoom();
		// For example, a difficulty of 0 or 1 gives depth 2, and a difficulty of 3 or more gives
		// depth 4.
		searchDepth = Mathf.Clamp(room.AIDifficultyLevel, 1, 3) + 1;
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.OpeningSfx);
	}

	public void Close()
	{
		gameOver = true;
		// Stops a pending EngineReply, so no engine move lands after the board is closed.
		StopAllCoroutines();
		cChessBoardView view = GetComponent<cChessBoardView>();
		if (view != null)
			view.Close();
	}

	public void PlayRegularChessGame()
	{
		SetUp("rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq -");
	}

	/// <summary>
	/// Each side is 16 codes, 0-7 the back rank and 8-15 the pawn rank, as the preview lays them out:
	/// black's index i on square i (a8 onwards), white's index i on square 63 - i (h1 backwards).
	/// </summary>
	public void PlayRandomChessGame(sbyte[] white, sbyte[] black)
	{
		// Squares 16 to 47 stay empty. For example, black index 4 lands on e8 (square 4) and white
		// index 3 lands on e1 (square 60).
		sbyte[] setup = new sbyte[64];
		for (int i = 0; i < 16; i++)
		{
			setup[i] = (sbyte)-black[i];
			setup[63 - i] = white[i];
		}
		int rights = 0;
		// A castling right is granted only when a king and rook already stand on the standard home
		// squares: e1 with h1 gives K, e1 with a1 gives Q, and e8 with h8 or a8 gives k or q.
		if (setup[60] == 6 && setup[63] == 2) rights |= 1;
		if (setup[60] == 6 && setup[56] == 2) rights |= 2;
		if (setup[4] == -6 && setup[7] == -2) rights |= 4;
		if (setup[4] == -6 && setup[0] == -2) rights |= 8;
		StartPosition(setup, true, rights, -1);
	}

	/// <summary>A position in FEN: placement, then optionally side, castling and en passant.</summary>
	public void PlayScenarioChessGame(string scenario)
	{
		SetUp(scenario);
	}

	void SetUp(string fen)
	{
		string[] fields = fen.Trim().Split(' ');
		sbyte[] setup = new sbyte[64];
		int square = 0;
		foreach (char c in fields[0])
		{
			if (c == '/')
				continue;
			if (char.IsDigit(c))
			{
				// A digit skips that many empty squares; for example, "8" skips a whole row.
				square += c - '0';
				continue;
			}
			// The letter's index in this string is the piece code: p gives 1 and k gives 6. Lower
			// case means black, so the sign is flipped.
			sbyte code = (sbyte)" prnbqk".IndexOf(char.ToLower(c));
			setup[square++] = char.IsUpper(c) ? code : (sbyte)-code;
		}
		// The side defaults to white unless the second field is exactly "b".
		bool white = fields.Length < 2 || fields[1] != "b";
		int rights = 0;
		if (fields.Length > 2)
		{
			if (fields[2].Contains("K")) rights |= 1;
			if (fields[2].Contains("Q")) rights |= 2;
			if (fields[2].Contains("k")) rights |= 4;
			if (fields[2].Contains("q")) rights |= 8;
		}
		int ep = fields.Length > 3 && fields[3] != "-" ? SquareIndex(fields[3]) : -1;
		StartPosition(setup, white, rights, ep);
	}

	void StartPosition(sbyte[] setup, bool white, int rights, int ep)
	{
		board = setup;
		whiteToMove = white;
		castling = rights;
		enPassant = ep;
		history.Clear();
		positions.Clear();
		positions.Add(PositionKey());
		// A new position is not playable until playerMove is set, because started stays false
		// until then.
		started = gameOver = engineThinking = false;
		_playerMove = false;
		_playerCanUndo = false;
		movesCount = 0;
		selectedSquare = -1;
		suggestedMove = null;
		BuildPieces();
	}
	#endregion

	#region NAMES
	public static int SquareIndex(string name)
	{
		int file = name[0] - 'a';
		int rank = name[1] - '1';
		// For example, "e2" gives file 4 and rank 1, so (7 - 1) * 8 + 4 = 52. SquareName(52) turns
		// it back into "e2".
		return (7 - rank) * 8 + file;
	}

	public static string SquareName(int square)
	{
		return "" + (char)('a' + square % 8) + (char)('8' - square / 8);
	}

	/// <summary>The code of the piece on the named square, 0 when empty.</summary>
	public sbyte PieceAt(string square)
	{
		return board[SquareIndex(square)];
	}

	/// <summary>The position as FEN placement, side, castling and en passant fields.</summary>
	public string Position
	{
		get { return PositionKey(); }
	}
	#endregion

	#region PLAYER INPUT
	/// <summary>
	/// A tap on a square: selects one of the player's pieces, or moves the selected piece there
	/// when that is a legal move.
	/// </summary>
	public void SquareTapped(string squareName)
	{
		if (!PlayerCanMove)
			return;
		int square = SquareIndex(squareName);
		bool tutorial = Singleton<cTutorial>.Instance.isTutorialMode;
		// A tap on any of the player's own pieces always reselects, so a tap onto an own piece
		// never reaches the move search.
		if (board[square] != 0 && (board[square] > 0) == PlayerIsWhite)
		{
			// In the tutorial the first move is scripted: only the e7 pawn may be taken.
			if (tutorial && history.Count == 1 && squareName != "e7")
				return;
			selectedSquare = square;
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.PiecePick);
			Singleton<cGame>.Instance.SendPlayerSelectedPiece(square);
			if (tutorial)
				Singleton<cTutorial>.Instance.PlayerSelectedPiece();
			return;
		}
		if (selectedSquare < 0)
			return;
		// The move is taken from the generated legal list, so its capture, promotion, castling and
		// en passant details come from this board.
		cMove move = FindLegalMove((byte)selectedSquare, (byte)square);
		if (move == null || (tutorial && history.Count == 1 && squareName != "e5"))
		{
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.IllegalMoveSfx);
			return;
		}
		selectedSquare = -1;
		suggestedMove = null;
		PlayMove(move);
		movesCount++;
		_playerCanUndo = true;
		Singleton<cGame>.Instance.SendPlayerMove(move, movesCount);
		// The end check runs after the move is sent, so the opponent receives the final move
		// before the result.
		if (CheckGameEnd())
		{
			if (tutorial)
				Singleton<cTutorial>.Instance.PlayerDidRightMove();
			return;
		}
		_playerMove = false;
		// Four plies stand after the player's second tutorial move (f3, the player's move, g4, the
		// player's move); if the game did not end, the mate was missed.
		if (tutorial && history.Count > 3)
		{
			// The mating move was missed; the tutorial undoes this move itself.
			Singleton<cTutorial>.Instance.PlayerDidWrongMove();
			return;
		}
		Singleton<cHud>.Instance.SetTurn(false);
	}

	/// <summary>The opponent's move as sent: only from/to (and castling's rook squares) are read.</summary>
	public void OpponentMove(cMove opponentMove)
	{
		if (gameOver)
			return;
		// A sent move is accepted only on the opponent's turn and only when it matches a legal
		// move. Anything else ends the game as a draw of type Hacking.
		cMove move = whiteToMove != PlayerIsWhite ? FindLegalMove(opponentMove.from, opponentMove.to) : null;
		if (move == null)
		{
			gameOver = true;
			Singleton<cGame>.Instance.GameResult(MatchResult.Draw, MatchResultType.Hacking);
			return;
		}
		PlayOpponentMove(move);
	}

	void PlayOpponentMove(cMove move)
	{
		PlayMove(move);
		movesCount++;
		if (CheckGameEnd())
			return;
		_playerMove = true;
		Singleton<cHud>.Instance.SetTurn(true);
	}

	public void OpponentThinkingAnimation(int square)
	{
		if (square < 0 || square > 63 || pieces[square] == null)
			return;
		Transform piece = pieces[square].transform;
		DOTween.Sequence().Append(piece.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.15f))
			.Append(piece.DOScale(Vector3.one, 0.15f));
	}
	#endregion

	#region ENGINE
	void Update()
	{
		// The engine plays only the side that is not the player's. It also waits in the tutorial,
		// which plays its replies itself.
		if (engineThinking || !started || gameOver || _playerMove || Mode == BoardMode.PlayerVsPlayer)
			return;
		if (whiteToMove == PlayerIsWhite || Singleton<cTutorial>.Instance.isTutorialMode)
			return;
		if (Singleton<cGame>.Instance.gameState == GameState.GameOver)
			return;
		engineThinking = true;
		StartCoroutine(EngineReply());
	}

	IEnumerator EngineReply()
	{
		yield return new WaitForSeconds(EngineReplyDelay);
		engineThinking = false;
		// The state is checked again after the delay, because an undo, a close or a game end may
		// have happened during the wait.
		if (gameOver || _playerMove || whiteToMove == PlayerIsWhite)
			yield break;
		cMove best = FindBestMove(searchDepth);
		if (best != null)
			PlayOpponentMove(best);
	}

	/// <summary>The engine's best move for the side to move, with val and the bestResponse line.</summary>
	public cMove FindBestMove(int depth)
	{
		cMove best;
		// A depth of at least 2 makes each move's score include the best reply. The window of
		// twice MateScore covers every reachable score.
		Search(Mathf.Max(depth, 2), -MateScore * 2, MateScore * 2, 0, out best);
		return best;
	}

	/// <summary>Negamax with alpha-beta; a move scores its own gain minus the reply's score.</summary>
	int Search(int depth, int alpha, int beta, int ply, out cMove best)
	{
		best = null;
		// The score at a leaf is 0, because each level adds its own move's gain as the search
		// returns.
		if (depth == 0)
			return 0;
		List<cMove> moves = GenerateLegalMoves();
		if (moves.Count == 0)
			return InCheck(whiteToMove) ? -(MateScore - ply) : 0;
		// Moves with the highest gain are tried first, which makes the alpha-beta cutoffs come
		// sooner.
		moves.Sort((a, b) => Gain(b).CompareTo(Gain(a)));
		foreach (cMove move in moves)
		{
			int gain = Gain(move);
			cMove reply;
			Make(move);
			// The child's window is the parent's window seen from the other side: its alpha is
			// gain - beta and its beta is gain - alpha. For example, if white takes a rook (gain
			// 500) and black's best reply takes a knight (gain 320), the capture scores 500 - 320
			// = 180, leaving positional values aside.
			move.val = gain - Search(depth - 1, gain - beta, gain - alpha, ply + 1, out reply);
			Unmake();
			move.bestResponse = reply;
			if (best == null || move.val > best.val)
				best = move;
			if (move.val > alpha)
				alpha = move.val;
			if (alpha >= beta)
				break;
		}
		// best is never null here, because there is at least one move and the first one always
		// sets it.
		return best.val;
	}

	static int Gain(cMove move)
	{
		// Adds the captured material, the positional value from cMoveSet and 800 for a promotion.
		// For example, a pawn that takes a rook and queens gains 500 + 800 plus its positional
		// value.
		return pieceValues[System.Math.Abs(move.capturedType)] + move.positionalVal + (move.queened ? 800 : 0);
	}

	/// <summary>Shows the engine's best move for the player (selects the piece) and spends a hint.</summary>
	public void SuggestMove()
	{
		if (!PlayerCanMove)
			return;
		suggestedMove = FindBestMove(searchDepth);
		if (suggestedMove == null)
			return;
		selectedSquare = suggestedMove.from;
		Singleton<cHud>.Instance.AddFloatingText("HINT: " + SquareName(suggestedMove.from) + " - " + SquareName(suggestedMove.to), true);
		Singleton<cChessSet>.Instance.ConsumeHint();
		Singleton<cGame>.Instance.UpdateHintCount();
	}
	#endregion

	#region UNDO
	public bool CanRevertLastMove()
	{
		// On the player's turn, two plies must exist to take back: the opponent's reply and the
		// player's move before it.
		return _playerCanUndo && history.Count >= (_playerMove ? 2 : 1);
	}

	public void RevertLastMove(int plies)
	{
		StopAllCoroutines();
		engineThinking = false;
		// Stops early if the history empties, so a request for more plies than were played is cut
		// down to what is there.
		for (int i = 0; i < plies && history.Count > 0; i++)
		{
			Unmake();
			positions.RemoveAt(positions.Count - 1);
		}
		selectedSquare = -1;
		suggestedMove = null;
		BuildPieces();
		// The HUD has no decrement, so the dead pieces are counted again from the remaining moves.
		Singleton<cGame>.Instance.ResetDeadPieces();
		foreach (Record record in history)
		{
			if (record.move.capturedType != 0)
				Singleton<cGame>.Instance.PieceDead((cChessPiece.Type)record.move.capturedType);
		}
	}
	#endregion

	#region TUTORIAL
	public void DoTutorialFirstMove()
	{
		// The tutorial's scripted white replies are played as opponent moves. They leave the
		// player's turn set and the HUD showing it.
		PlayOpponentMove(FindLegalMove((byte)SquareIndex("f2"), (byte)SquareIndex("f3")));
	}

	public void DoTutorialSecondMove()
	{
		PlayOpponentMove(FindLegalMove((byte)SquareIndex("g2"), (byte)SquareIndex("g4")));
	}

	public GameObject SetSpriteOnPiece(Sprite sprite, string square)
	{
		// Only one glow is tracked; whatever glow exists is destroyed, whichever square it was on.
		RemoveSpriteGlowFromPiece(square);
		glow = new GameObject("Glow");
		glow.AddComponent<SpriteRenderer>().sprite = sprite;
		glow.transform.parent = pieces[SquareIndex(square)].transform;
		return glow;
	}

	public void RemoveSpriteGlowFromPiece(string square)
	{
		if (glow != null)
			Destroy(glow);
		glow = null;
	}
	#endregion

	#region PIECES
	public void PiecesInitialAnimation(bool fastForwardAnimation)
	{
		LayoutPieces(!fastForwardAnimation);
	}

	public void DoConvertion(bool fastForwardAnimation)
	{
		LayoutPieces(!fastForwardAnimation);
	}

	void BuildPieces()
	{
		for (int i = 0; i < 64; i++)
		{
			if (pieces[i] != null)
				Destroy(pieces[i].gameObject);
			pieces[i] = null;
			if (board[i] == 0)
				continue;
			GameObject pieceObject = new GameObject(SquareName(i));
			pieceObject.transform.parent = transform;
			cChessPiece piece = pieceObject.AddComponent<cChessPiece>();
			piece.type = (cChessPiece.Type)board[i];
			piece.square = (byte)i;
			piece.spriteRenderer = pieceObject.AddComponent<SpriteRenderer>();
			// The sprite is chosen from the set of the player whose colour the piece has, so both
			// sets must be loaded before this runs.
			piece.spriteRenderer.sprite = PieceSprite(board[i]);
			pieces[i] = piece;
		}
		LayoutPieces(false);
	}

	/// <summary>Sprites of the sets as the preview loads them: white code-1, black 6+code.</summary>
	Sprite PieceSprite(sbyte code)
	{
		mPlayer owner = (code > 0) == PlayerIsWhite ? Singleton<cPlayer>.Instance.player : Singleton<cPlayer>.Instance.opponent;
		if (owner == null)
			return null;
		string path = "ChessSets/" + Singleton<cChessSet>.Instance.GetChessSetName(owner.ChessSetID) + (code > 0 ? "/White" : "/Black");
		Sprite[] sprites = Resources.LoadAll<Sprite>(path);
		// White pawns take index 0 and white kings index 5. Black runs the other way: a pawn (-1)
		// takes index 5 and a king (-6) takes index 0.
		int index = code > 0 ? code - 1 : 6 + code;
		return index < sprites.Length ? sprites[index] : null;
	}

	Vector3 SquarePosition(int square)
	{
		float x = square % 8 - 3.5f;
		float y = 3.5f - square / 8;
		// Square 0 (a8) sits at (-3.5, 3.5). For a black player both axes flip, so the player's
		// own pieces appear at the bottom.
		return PlayerIsWhite ? new Vector3(x, y, 0) : new Vector3(-x, -y, 0);
	}

	void LayoutPieces(bool animate)
	{
		for (int i = 0; i < 64; i++)
		{
			if (pieces[i] == null)
				continue;
			if (animate)
				MovePiece(pieces[i], i);
			else
				pieces[i].transform.localPosition = SquarePosition(i);
		}
	}

	void MovePiece(cChessPiece piece, int square)
	{
		piece.square = (byte)square;
		piece.gameObject.name = SquareName(square);
		// IsAnimationComplete reads false until this tween's duration has passed.
		animationEndTime = Time.time + MoveAnimationTime;
		piece.transform.DOLocalMove(SquarePosition(square), MoveAnimationTime);
	}

	/// <summary>Plays a legal move on the board and the pieces, with its sounds and captures.</summary>
	void PlayMove(cMove move)
	{
		// Make runs first, because both the position key and the promotion sprite read the board
		// after the move.
		Make(move);
		positions.Add(PositionKey());
		// An en passant capture removes the pawn beside the target square, not a piece on the
		// target square itself.
		int captureSquare = move is cEnPassantMove ? (move as cEnPassantMove).attackingSquare : move.to;
		if (pieces[captureSquare] != null)
		{
			Destroy(pieces[captureSquare].gameObject);
			pieces[captureSquare] = null;
		}
		cChessPiece piece = pieces[move.from];
		pieces[move.from] = null;
		pieces[move.to] = piece;
		MovePiece(piece, move.to);
		if (move.queened)
		{
			piece.type = (cChessPiece.Type)board[move.to];
			piece.spriteRenderer.sprite = PieceSprite(board[move.to]);
		}
		if (move is cCastlingMove)
		{
			cCastlingMove castlingMove = move as cCastlingMove;
			cChessPiece rook = pieces[castlingMove.secondFrom];
			pieces[castlingMove.secondFrom] = null;
			pieces[castlingMove.secondTo] = rook;
			MovePiece(rook, castlingMove.secondTo);
		}

		kAudio.SFX sound = kAudio.SFX.PieceMoveSfx;
		if (move.capturedType != 0)
		{
			Singleton<cGame>.Instance.PieceDead((cChessPiece.Type)move.capturedType);
			int captured = System.Math.Abs(move.capturedType);
			sound = captured == 5 ? kAudio.SFX.QueenCaptureSfx : captured == 2 ? kAudio.SFX.RookCaptureSfx : kAudio.SFX.PieceCaptureSfx;
		}
		Singleton<cGameAudio>.Instance.PlaySFX(sound);
	}

	/// <summary>Ends the game on mate, stalemate or a third repetition; else sounds a check.</summary>
	bool CheckGameEnd()
	{
		bool check = InCheck(whiteToMove);
		if (GenerateLegalMoves().Count == 0)
		{
			gameOver = true;
			if (check)
			{
				// The side to move has just been mated, so the player won when that side is not
				// the player's.
				bool playerWon = whiteToMove != PlayerIsWhite;
				Singleton<cGameAudio>.Instance.PlaySFX(playerWon ? kAudio.SFX.CheckMateWinSfx : kAudio.SFX.CheckMateLossSfx);
				Singleton<cGame>.Instance.GameResult(playerWon ? MatchResult.PlayerWon : MatchResult.PlayerLost, MatchResultType.CheckMate);
			}
			else
			{
				Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.GameDrawSfx);
				Singleton<cGame>.Instance.GameResult(MatchResult.Draw, MatchResultType.StaleMate);
			}
			return true;
		}
		string key = positions[positions.Count - 1];
		// The key includes the side to move, castling rights and en passant, so the same placement
		// with different rights counts as a different position.
		if (positions.FindAll(p => p == key).Count >= 3)
		{
			gameOver = true;
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.GameDrawSfx);
			Singleton<cGame>.Instance.GameResult(MatchResult.Draw, MatchResultType.RepeatMoves);
			return true;
		}
		if (check)
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.CheckSfx);
		return false;
	}
	#endregion

	#region RULES
	cMove FindLegalMove(byte from, byte to)
	{
		cMove wanted = new cMove(from, to);
		foreach (cMove move in GenerateLegalMoves())
		{
			if (move.Equals(wanted))
				return move;
		}
		return null;
	}

	List<cMove> GenerateLegalMoves()
	{
		List<cMove> legal = new List<cMove>();
		bool white = whiteToMove;
		for (int square = 0; square < 64; square++)
		{
			sbyte code = board[square];
			if (code == 0 || (code > 0) != white)
				continue;
			List<int> targets = Targets(square);
			// The tables are from white's view, so black's squares are mirrored into them.
			int mirror = white ? 0 : 56;
			List<int> seen = new List<int>();
			foreach (int target in targets)
				seen.Add(target ^ mirror);
			cMoveSet moveSet = new cMoveSet(seen, square ^ mirror, System.Math.Abs(code));
			for (int i = 0; i < moveSet.moves.Count; i++)
			{
				cMove move = CreateMove(square, moveSet.moves[i] ^ mirror, moveSet.positionalValues[i]);
				Make(move);
				// Each candidate is made and unmade on the live board. A move is kept only if the
				// mover's own king is not attacked afterwards.
				if (!InCheck(white))
					legal.Add(move);
				Unmake();
			}
		}
		return legal;
	}

	cMove CreateMove(int from, int to, sbyte positional)
	{
		sbyte code = board[from];
		int kind = System.Math.Abs(code);
		cMove move;
		// A king moving two files is castling. For example, e1 (60) to g1 (62) moves the rook from
		// h1 (63) to f1 (61), and e1 to c1 (58) moves it from a1 (56) to d1 (59).
		if (kind == 6 && System.Math.Abs(to - from) == 2)
		{
			bool kingSide = to > from;
			int row = from / 8 * 8;
			move = new cCastlingMove((byte)from, (byte)to, positional, (byte)(kingSide ? row + 7 : row), (byte)(kingSide ? to - 1 : to + 1));
		}
		else if (kind == 1 && to == enPassant)
		{
			// The passed pawn stands one row behind the target from the capturer's view. For
			// example, a white pawn taking onto d6 (19) removes the pawn on d5 (27).
			int capturedSquare = to + (code > 0 ? 8 : -8);
			move = new cEnPassantMove((byte)from, (byte)to, positional, (byte)capturedSquare);
			move.capturedType = board[capturedSquare];
		}
		else
		{
			move = new cMove((byte)from, (byte)to, positional);
			move.capturedType = board[to];
			// Reaching the far row always promotes to a queen; Make writes the queen code.
			move.queened = kind == 1 && (to / 8 == (code > 0 ? 0 : 7));
		}
		return move;
	}

	/// <summary>Pseudo-legal target squares of the piece on square.</summary>
	List<int> Targets(int square)
	{
		List<int> targets = new List<int>();
		sbyte code = board[square];
		bool white = code > 0;
		int row = square / 8, file = square % 8;
		switch (System.Math.Abs(code))
		{
			case 1:
				int forward = white ? -1 : 1;
				if (OnBoard(row + forward, file) && board[square + forward * 8] == 0)
				{
					targets.Add(square + forward * 8);
					// The double step is offered only from the pawn's starting row, and only when
					// both squares ahead are empty.
					if (row == (white ? 6 : 1) && board[square + forward * 16] == 0)
						targets.Add(square + forward * 16);
				}
				for (int side = -1; side <= 1; side += 2)
				{
					if (!OnBoard(row + forward, file + side))
						continue;
					int target = square + forward * 8 + side;
					// Diagonal steps are targets only when they capture an enemy piece or land on
					// the en passant square.
					if (target == enPassant || (board[target] != 0 && (board[target] > 0) != white))
						targets.Add(target);
				}
				break;
			case 2:
				AddSlides(targets, square, rookSteps, true);
				break;
			case 3:
				AddSlides(targets, square, knightSteps, false);
				break;
			case 4:
				AddSlides(targets, square, bishopSteps, true);
				break;
			case 5:
				AddSlides(targets, square, rookSteps, true);
				AddSlides(targets, square, bishopSteps, true);
				break;
			case 6:
				AddSlides(targets, square, kingSteps, false);
				AddCastling(targets, white);
				break;
		}
		return targets;
	}

	static bool OnBoard(int row, int file)
	{
		return row >= 0 && row < 8 && file >= 0 && file < 8;
	}

	void AddSlides(List<int> targets, int square, int[,] steps, bool slide)
	{
		bool white = board[square] > 0;
		for (int s = 0; s < steps.GetLength(0); s++)
		{
			int row = square / 8, file = square % 8;
			while (true)
			{
				row += steps[s, 0];
				file += steps[s, 1];
				if (!OnBoard(row, file))
					break;
				sbyte code = board[row * 8 + file];
				// Empty squares and enemy pieces are targets. Any piece stops a slide, and a
				// non-sliding table stops after one step.
				if (code == 0 || (code > 0) != white)
					targets.Add(row * 8 + file);
				if (code != 0 || !slide)
					break;
			}
		}
	}

	void AddCastling(List<int> targets, bool white)
	{
		int king = white ? 60 : 4;
		sbyte sign = (sbyte)(white ? 1 : -1);
		// Castling is offered only with the king on its home square and not in check. The squares
		// it passes and lands on must not be attacked either.
		if (board[king] != 6 * sign || Attacked(king, !white))
			return;
		if ((castling & (white ? 1 : 4)) != 0 && board[king + 3] == 2 * sign && board[king + 1] == 0 && board[king + 2] == 0
			&& !Attacked(king + 1, !white) && !Attacked(king + 2, !white))
			targets.Add(king + 2);
		// On the queen side, the b-file square must also be empty, but only d and c are tested for
		// attack, because the king crosses only those.
		if ((castling & (white ? 2 : 8)) != 0 && board[king - 4] == 2 * sign && board[king - 1] == 0 && board[king - 2] == 0
			&& board[king - 3] == 0 && !Attacked(king - 1, !white) && !Attacked(king - 2, !white))
			targets.Add(king - 2);
	}

	bool InCheck(bool white)
	{
		int king = System.Array.IndexOf(board, (sbyte)(white ? 6 : -6));
		// A board without that king counts as never in check.
		return king >= 0 && Attacked(king, !white);
	}

	/// <summary>Whether a piece of the given colour attacks square.</summary>
	bool Attacked(int square, bool byWhite)
	{
		int sign = byWhite ? 1 : -1;
		int row = square / 8, file = square % 8;
		// A white pawn attacks from the row below (higher index), a black pawn from the row above.
		int pawnRow = row + (byWhite ? 1 : -1);
		for (int side = -1; side <= 1; side += 2)
		{
			if (OnBoard(pawnRow, file + side) && board[pawnRow * 8 + file + side] == sign)
				return true;
		}
		// Each sliding direction looks for two piece kinds: rook steps find a rook or a queen, and
		// bishop steps find a bishop or a queen.
		return Reaches(row, file, knightSteps, false, sign, 3, 3)
			|| Reaches(row, file, kingSteps, false, sign, 6, 6)
			|| Reaches(row, file, rookSteps, true, sign, 2, 5)
			|| Reaches(row, file, bishopSteps, true, sign, 4, 5);
	}

	bool Reaches(int row, int file, int[,] steps, bool slide, int sign, int kind, int otherKind)
	{
		for (int s = 0; s < steps.GetLength(0); s++)
		{
			int r = row, f = file;
			while (true)
			{
				r += steps[s, 0];
				f += steps[s, 1];
				if (!OnBoard(r, f))
					break;
				sbyte code = board[r * 8 + f];
				if (code == kind * sign || code == otherKind * sign)
					return true;
				if (code != 0 || !slide)
					break;
			}
		}
		return false;
	}

	void Make(cMove move)
	{
		Record record = new Record { move = move, moved = board[move.from], castling = castling, enPassant = enPassant };
		history.Add(record);
		sbyte code = record.moved;
		if (move is cEnPassantMove)
			board[(move as cEnPassantMove).attackingSquare] = 0;
		if (move is cCastlingMove)
		{
			cCastlingMove castlingMove = move as cCastlingMove;
			board[castlingMove.secondTo] = board[castlingMove.secondFrom];
			board[castlingMove.secondFrom] = 0;
		}
		board[move.to] = move.queened ? (sbyte)(code > 0 ? 5 : -5) : code;
		board[move.from] = 0;
		foreach (int square in new int[] { move.from, move.to })
		{
			// Castling rights are dropped when a move starts from or lands on a king's or rook's
			// home square. This also covers a rook captured in its corner.
			if (square == 60) castling &= ~3;
			if (square == 63) castling &= ~1;
			if (square == 56) castling &= ~2;
			if (square == 4) castling &= ~12;
			if (square == 7) castling &= ~4;
			if (square == 0) castling &= ~8;
		}
		// After a double pawn step, the square between from and to becomes the en passant square.
		// For example, e2 (52) to e4 (36) gives e3 (44).
		enPassant = System.Math.Abs(code) == 1 && System.Math.Abs(move.to - move.from) == 16 ? (move.from + move.to) / 2 : -1;
		whiteToMove = !whiteToMove;
	}

	void Unmake()
	{
		Record record = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		cMove move = record.move;
		// Restoring record.moved turns a promoted queen back into its pawn.
		board[move.from] = record.moved;
		board[move.to] = 0;
		if (move is cEnPassantMove)
			board[(move as cEnPassantMove).attackingSquare] = move.capturedType;
		else
			board[move.to] = move.capturedType;
		if (move is cCastlingMove)
		{
			cCastlingMove castlingMove = move as cCastlingMove;
			board[castlingMove.secondFrom] = board[castlingMove.secondTo];
			board[castlingMove.secondTo] = 0;
		}
		castling = record.castling;
		enPassant = record.enPassant;
		whiteToMove = !whiteToMove;
	}

	/// <summary>
	/// Builds the FEN-like key used for repetition and for Position. Runs of empty squares are
	/// written as digits, and there are no move counters.
	/// </summary>
	string PositionKey()
	{
		StringBuilder key = new StringBuilder();
		for (int row = 0; row < 8; row++)
		{
			int empty = 0;
			for (int file = 0; file < 8; file++)
			{
				sbyte code = board[row * 8 + file];
				if (code == 0)
				{
					empty++;
					continue;
				}
				if (empty > 0)
					key.Append(empty);
				empty = 0;
				char letter = " prnbqk"[System.Math.Abs(code)];
				key.Append(code > 0 ? char.ToUpper(letter) : letter);
			}
			if (empty > 0)
				key.Append(empty);
			if (row < 7)
				key.Append('/');
		}
		key.Append(whiteToMove ? " w " : " b ");
		key.Append(castling == 0 ? "-" : (((castling & 1) != 0 ? "K" : "") + ((castling & 2) != 0 ? "Q" : "") + ((castling & 4) != 0 ? "k" : "") + ((castling & 8) != 0 ? "q" : "")));
		key.Append(' ').Append(enPassant < 0 ? "-" : SquareName(enPassant));
		return key.ToString();
	}
	#endregion
}
