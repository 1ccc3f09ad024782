/*
 * Holds a move's from and to squares, its positional value and search fields such as val and
 * bestResponse.
 */
using UnityEngine;

public class cMove {
	public byte from;
	public byte to;
	public sbyte capturedType;
	public sbyte positionalVal;
	public int val;
	public cMove bestResponse;
	public bool queened;
	public cMove(byte fromSquare, byte toSquare, sbyte posVal = 0)
	{
		from = fromSquare;
		to = toSquare;
		positionalVal = posVal;
	}
	
	/// <summary>
	/// Matches on the from and to squares only, so capture, value, reply and queened flag are
	/// ignored.
	/// </summary>
	public bool Equals(cMove tempMove)
	{
		if (to == tempMove.to && from == tempMove.from) {
			return true;
		}
		return false;
	}
}
