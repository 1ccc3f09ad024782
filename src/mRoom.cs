/// <summary>
/// One row of the economy sheet's rooms section; the list index is the carousel index, and ID
/// must equal it, since views index their sprite arrays by ID. An EntryFee of -1 marks the
/// open-stake room.
/// </summary>
public class mRoom
{
	private int _iD;
	private string _city;
	private string _country;
	private string _location;
	private int _entryFee;
	private int _prize;
	private int _unlockedLevel;
	private int _baseTime;
	private bool _isUndoAllowed;
	private bool _isHintAllowed;
	private int _winXP;
	private int _lostXP;
	private bool _isGrandMasterMode;
	private int _grandMasterGame;
	private int _initialReviewTime;
	private int _aIDifficultyLevel;
	private GameModeType _gamePlayModeType;

	/// <summary>
	/// Reordering the room list without renumbering ID, or the reverse, makes views show another
	/// room's sprites.
	/// </summary>
	public int ID {
		get { return _iD; }
		set { _iD = value; }
	}

	public string City {
		get { return _city; }
		set { _city = value; }
	}

	public string Country {
		get { return _country; }
		set { _country = value; }
	}

	public string Location {
		get { return _location; }
		set { _location = value; }
	}

	/// <summary>
	/// Code that charges or displays this fee must test for -1 first, because that value marks the
	/// open-stake room and is not a price.
	/// </summary>
	public int EntryFee {
		get { return _entryFee; }
		set { _entryFee = value; }
	}

	public int Prize {
		get { return _prize; }
		set { _prize = value; }
	}

	public int UnlockedLevel {
		get { return _unlockedLevel; }
		set { _unlockedLevel = value; }
	}

	public int BaseTime {
		get { return _baseTime; }
		set { _baseTime = value; }
	}

	public bool isUndoAllowed {
		get { return _isUndoAllowed; }
		set { _isUndoAllowed = value; }
	}

	public bool isHintAllowed {
		get { return _isHintAllowed; }
		set { _isHintAllowed = value; }
	}

	public int WinXP {
		get { return _winXP; }
		set { _winXP = value; }
	}

	public int LostXP {
		get { return _lostXP; }
		set { _lostXP = value; }
	}

	public bool isGrandMasterMode {
		get { return _isGrandMasterMode; }
		set { _isGrandMasterMode = value; }
	}

	public int GrandMasterGame {
		get { return _grandMasterGame; }
		set { _grandMasterGame = value; }
	}

	public int InitialReviewTime {
		get { return _initialReviewTime; }
		set { _initialReviewTime = value; }
	}

	public int AIDifficultyLevel {
		get { return _aIDifficultyLevel; }
		set { _aIDifficultyLevel = value; }
	}

	public GameModeType GamePlayModeType {
		get { return _gamePlayModeType; }
		set { _gamePlayModeType = value; }
	}
}
