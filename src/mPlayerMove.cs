/*
 * A plain data holder for a move. It has two pairs of integer positions (From/To and From2/To2),
 * an integer move type, a move count and the time left. Every field starts at 0, and the
 * properties only get and set them, with no checks.
 */
using UnityEngine;

public class mPlayerMove
{
	private int _from;
	private int _to;

	private int _moveType;
	private int _moveCount;
	private int _timeLeft;
	private int _from2;
	private int _to2;

	public int From {
		get { return _from; }
		set { _from = value; }
	}
	
	public int To {
		get { return _to; }
		set { _to = value; }
	}

	public int From2 {
		get { return _from2; }
		set { _from2 = value; }
	}
	
	public int To2 {
		get { return _to2; }
		set { _to2 = value; }
	}
	
	public int MoveType {
		get { return _moveType; }
		set { _moveType = value; }
	}
	
	public int MoveCount {
		get { return _moveCount; }
		set { _moveCount = value; }
	}
	
	public int TimeLeft {
		get { return _timeLeft; }
		set { _timeLeft = value; }
	}

}
