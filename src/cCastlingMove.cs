using UnityEngine;

public class cCastlingMove : cMove
{
	/// <summary>
	/// Start and end squares of the second piece moved by the same castling move; the base from/to
	/// hold the first.
	/// </summary>
	public byte secondFrom;
	public byte secondTo;
	public cCastlingMove(byte fromp, byte top, sbyte posVal, byte s_from, byte s_to) : base(fromp, top, posVal) {
		secondFrom = s_from;
		secondTo = s_to;
	}
}
