/*
 * A plain data holder for one player, used for both the local player and the opponent. Its
 * properties only get and set their backing fields, with no checks. Number fields start at 0, and
 * strings and the picture start at null. Rank is stored as text that cPlayer derives from Level.
 * The picture is a texture, separate from the URL it may come from.
 */
using UnityEngine;

public class mPlayer
{
	private string _name;
	private string _rank;
	private int _level;
	private int _xp;
	private int _totalCoins;
	private int _totalGems;
	private string _userId;
	private int _gamesWon;
	private int _gamesLost;
	private int _championshipsWon;
	private int _tournamentsWon;
	private int _totalWinningCoins;
	private int _winningStreaks;
	private int _trophies;
	private string _pictureUrl;
	private Texture2D _picture;
	private int _chessSetID;

	public string Name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}
	
	public string Rank {
		get {
			return _rank;
		}
		set {
			_rank = value;
		}
	}
	
	public int Level {
		get {
			return _level;
		}
		set {
			_level = value;
		}
	}
	
	public int XP {
		get {
			return _xp;
		}
		set {
			_xp = value;
		}
	}
	
	public int TotalCoins {
		get {
			return _totalCoins;
		}
		set {
			_totalCoins = value;
		}
	}
	
	public int TotalGems {
		get {
			return _totalGems;
		}
		set {
			_totalGems = value;
		}
	}
	
	public string UserId {
		get {
			return _userId;
		}
		set {
			_userId = value;
		}
	}
	
	public int GamesWon {
		get {
			return _gamesWon;
		}
		set {
			_gamesWon = value;
		}
	}
	
	public int GamesLost {
		get {
			return _gamesLost;
		}
		set {
			_gamesLost = value;
		}
	}
	
	public int ChampionshipsWon {
		get {
			return _championshipsWon;
		}
		set {
			_championshipsWon = value;
		}
	}
	
	public int TournamentsWon {
		get {
			return _tournamentsWon;
		}
		set {
			_tournamentsWon = value;
		}
	}
	
	public int TotalWinningCoins {
		get {
			return _totalWinningCoins;
		}
		set {
			_totalWinningCoins = value;
		}
	}
	
	public int WinningStreaks {
		get {
			return _winningStreaks;
		}
		set {
			_winningStreaks = value;
		}
	}
	
	public int Trophies {
		get {
			return _trophies;
		}
		set {
			_trophies = value;
		}
	}
	
	public string PictureURL {
		get {
			return _pictureUrl;
		}
		set {
			_pictureUrl = value;
		}
	}
	
	public Texture2D Picture {
		get {
			return _picture;
		}
		set {
			_picture = value;
		}
	}
	
	public int ChessSetID {
		get {
			return _chessSetID;
		}
		set {
			_chessSetID = value;
		}
	}
}
