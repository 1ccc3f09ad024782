/// <summary>
/// One row of the level progress section; row n-1 describes level n. TotalXPRequired is the
/// player's total XP at which this level is complete.
/// </summary>
public class mLevel
{
	private string _rank;
	private int _iD;
	private int _xPPerLevel;
	private int _totalXPRequired;

	public string Rank {
		get { return _rank; }
		set { _rank = value; }
	}

	public int ID {
		get { return _iD; }
		set { _iD = value; }
	}

	public int XPPerLevel {
		get { return _xPPerLevel; }
		set { _xPPerLevel = value; }
	}

	public int TotalXPRequired {
		get { return _totalXPRequired; }
		set { _totalXPRequired = value; }
	}
}
