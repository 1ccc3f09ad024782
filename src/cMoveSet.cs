/*
 * For one piece on one square, builds a list of target squares and a list of positional gains at
 * the same indexes. Each gain is the piece type's table value at the target minus its value at the
 * origin.
 */
using System.Collections.Generic;

public class cMoveSet
{
	public byte from;
	public List<sbyte> moves;
	public sbyte type;
	public List<sbyte> positionalValues = new List<sbyte>();
	/// <summary>
	/// from and type are set before the loop because FindPositionalValueAt reads both.
	/// positionalValues stays index-aligned with moves.
	/// </summary>
	public cMoveSet(List<int> moveSquares, int fromSquare, int pieceType)
	{
		moves = new List<sbyte>();
		from = (byte) fromSquare;
		type = (sbyte) pieceType;
		// The foreach casts each int square to sbyte, so squares must fit in -128 to 127.
		foreach(sbyte at in moveSquares)
		{
			moves.Add(at);
			positionalValues.Add(FindPositionalValueAt(at));
		}
	}

	sbyte FindPositionalValueAt(sbyte at)
	{
		// A negative target scores 0 before any table is indexed.
		if (at < 0)
			return 0;
		sbyte fromValue = 0;
		sbyte toValue = 0;
		// Codes 1 and -1 share the pawn table, and a type with no branch, such as 6, keeps both
		// values at 0 and scores 0. Example: 5 at the origin and 20 at the target gives 15.
		if (type == -1 || type == 1) {
			fromValue = cValueModifiers.Positions_Pawn[from];
			toValue = cValueModifiers.Positions_Pawn[at];
		}
		else if (type == 2) {
			fromValue = cValueModifiers.Positions_Rook[from];
			toValue = cValueModifiers.Positions_Rook[at];
		}
		else if (type == 3) {
			fromValue = cValueModifiers.Positions_Knight[from];
			toValue = cValueModifiers.Positions_Knight[at];
		}
		else if (type == 4) {
			fromValue = cValueModifiers.Positions_Bishop[from];
			toValue = cValueModifiers.Positions_Bishop[at];
		}
		else if (type == 5) {
			fromValue = cValueModifiers.Positions_Queen[from];
			toValue = cValueModifiers.Positions_Queen[at];
		}

		return (sbyte) (toValue - fromValue);
	}
}
