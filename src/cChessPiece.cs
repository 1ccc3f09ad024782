using UnityEngine;

/// <summary>
/// One piece on the board, a child of the board object. Type values are the board's codes: the
/// sign is the colour (white positive) and the magnitude the kind, as cGame.PieceDead and cHud read
/// them.
/// </summary>
public class cChessPiece : MonoBehaviour
{
	public enum Type : sbyte
	{
		BlackKing = -6,
		BlackQueen = -5,
		BlackBishop = -4,
		BlackKnight = -3,
		BlackRook = -2,
		BlackPawn = -1,
		None = 0,
		WhitePawn = 1,
		WhiteRook = 2,
		WhiteKnight = 3,
		WhiteBishop = 4,
		WhiteQueen = 5,
		WhiteKing = 6
	}

	public Type type;
	public byte square;
	public SpriteRenderer spriteRenderer;
}
