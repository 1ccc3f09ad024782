using UnityEngine;

public class cEnPassantMove : cMove
{
	/// <summary>
	/// Extra square beside from and to, since in en passant the captured pawn does not stand on to.
	/// </summary>
	public byte attackingSquare;
	public cEnPassantMove(byte fromp, byte tomp, sbyte posval, byte attackSquare) : base(fromp, tomp, posval) {
		attackingSquare = attackSquare;
	}
}
