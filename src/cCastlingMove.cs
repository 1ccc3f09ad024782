/*
 * Extends a move with a second pair of from and to squares, set by the constructor next to the
 * base move's squares and positional value.
 */
using UnityEngine;

public class cCastlingMove : cMove
{
	public byte secondFrom;
	public byte secondTo;
	public cCastlingMove(byte fromSquare, byte toSquare, sbyte posVal, byte secondFromSquare, byte secondToSquare) : base(fromSquare, toSquare, posVal) {
		secondFrom = secondFromSquare;
		secondTo = secondToSquare;
	}
}
