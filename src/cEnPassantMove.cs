/*
 * Move that also records attackingSquare, a square kept apart from its from and to squares.
 */
using UnityEngine;

public class cEnPassantMove : cMove
{
	public byte attackingSquare;
	public cEnPassantMove(byte fromSquare, byte toSquare, sbyte posVal, byte attackSquare) : base(fromSquare, toSquare, posVal) {
		attackingSquare = attackSquare;
	}
}
