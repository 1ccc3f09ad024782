/*
 * Keeps the player's profile, currency, stats, settings, chess set inventory, chat packs and one
 * pending store receipt, reading and writing them through cPlayerPrefs. Open must run before any
 * other member, because it sets the prefs reference that every accessor uses; it then loads the
 * chess sets, and Close writes them back. Scalar values are cached on first read, with -1 or a
 * marker string meaning not yet loaded. Each setter updates the field and writes straight through
 * to prefs. Bool settings are re-read on every get, and list data is stored as a count key plus
 * one key per index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All prefrs are read and write from here
/// </summary>
public class cMasterPrefs : Singleton<cMasterPrefs>
{
	/// <summary>
	/// This is set by Open and is null until then, so any accessor used earlier throws a
	/// NullReferenceException.
	/// </summary>
	private cPlayerPrefs playerPrefs; 
	/// <summary>
	/// This cached receipt is null both when it has not been read and when nothing is pending, so
	/// the getter reads prefs again in both cases.
	/// </summary>
	private mStoreRecipt _pendingPurchase;

	/// <summary>
	/// Each scalar field starts at its not-loaded marker, and a getter that sees the marker loads
	/// from prefs. A value that really equals -1 or the marker string is therefore re-read on every
	/// access.
	/// </summary>
	private string _playerID = kMasterPrefs.STRING_NOT_INITILIZED;
	private string _playerName = kMasterPrefs.STRING_NOT_INITILIZED;
	private string _playerRank = kMasterPrefs.STRING_NOT_INITILIZED;
	private string _userId = kMasterPrefs.STRING_NOT_INITILIZED;

	private int _totalCoins = kMasterPrefs.INT_NOT_INITILIZED;
	private int _totalGems = kMasterPrefs.INT_NOT_INITILIZED;
	private int _hackAttempted = kMasterPrefs.INT_NOT_INITILIZED;

	private int _playerXP = kMasterPrefs.INT_NOT_INITILIZED;
	private int _trophies = kMasterPrefs.INT_NOT_INITILIZED;
	private int _playerLevel = kMasterPrefs.INT_NOT_INITILIZED;

	private int _gamesWon = kMasterPrefs.INT_NOT_INITILIZED;
	private int _gamesLost = kMasterPrefs.INT_NOT_INITILIZED;

	private int _championshipsWon = kMasterPrefs.INT_NOT_INITILIZED;
	private int _tournamentsWon = kMasterPrefs.INT_NOT_INITILIZED;
	private int _totalWinningCoins = kMasterPrefs.INT_NOT_INITILIZED;
	private int _totalAIGames = kMasterPrefs.INT_NOT_INITILIZED;
	private int _winningStreak = kMasterPrefs.INT_NOT_INITILIZED;
	private int _checkmateWins = kMasterPrefs.INT_NOT_INITILIZED;

	private string _pictureURL = kMasterPrefs.STRING_NOT_INITILIZED;

	/// <summary>
	/// These hold the chess sets and chat pack IDs in memory. Their getters treat an empty list as
	/// not loaded.
	/// </summary>
	private List<mChessSet> _chessSetsInventory = new List<mChessSet>();
	private List<int> _purchasedChatPacks = new List<int> ();
	
	private int _currentChessSetID = kMasterPrefs.INT_NOT_INITILIZED;
	private int _opponentProfilePicIndex = kMasterPrefs.INT_NOT_INITILIZED;

	/// <summary>
	/// These only mirror the last bool read or written. The getters always overwrite them from
	/// prefs, so these initial values are never returned.
	/// </summary>
	private bool _music = true;
	private bool _sfx = true;
	private bool _vibration  = true;
	private bool _ignoreChat  = false;
	private bool _notification = true;
	private bool _gameMode3D = true;
	private bool _isTutorialCompleted = false;
	private bool _isFacebookRewardGiven = false;

	/// <summary>
	/// Order matters here: the prefs reference must be set before LoadChessSets, which reads prefs
	/// and may write them.
	/// </summary>
	public void Open()
	{
		playerPrefs = cPlayerPrefs.Instance;
		LoadChessSets ();
	}

	/// <summary>
	/// Only the chess sets are flushed here, because the scalar values were already written by
	/// their setters.
	/// </summary>
	public void Close()
	{
		SaveChessSets ();
	}


	public string PlayerID
	{
		get
		{
			if (_playerID.Equals(kMasterPrefs.STRING_NOT_INITILIZED))
			{
				// The default argument is evaluated before the lookup, so a random ID is generated
				// on every cache miss even when one is stored. This getter caches the result but
				// does not itself write it to prefs.
				_playerID = playerPrefs.GetString(kMasterPrefs.KEY_PLAYER_ID, GetPlayerID()); // 8 digit number
			}

			return _playerID;
		}

		set
		{
			_playerID = value;
			playerPrefs.SetString(kMasterPrefs.KEY_PLAYER_ID, _playerID);
		}
	}

	public mStoreRecipt PendingPurchase
	{
		get
		{
			// Only a non-null result is cached, so with nothing pending each get reads prefs
			// again.
			if (_pendingPurchase == null) 
			{
				_pendingPurchase = GetPendingPurchase ();
			}

			return _pendingPurchase;
		}

		set
		{
			_pendingPurchase = value;
			// Passing null clears the pending flag in prefs.
			SavePendingPurchase (_pendingPurchase);
		}
	}


	public string PlayerName
	{
		get
		{
			if (_playerName.Equals(kMasterPrefs.STRING_NOT_INITILIZED))
			{
				// The default pulls in PlayerID to build a name such as Guest_12345678. It is
				// built even when a name is already stored.
				_playerName = playerPrefs.GetString(kMasterPrefs.KEY_PLAYER_NAME, GetGuestName());
			}

			return _playerName;
		}

		set
		{
			_playerName = value;
			playerPrefs.SetString(kMasterPrefs.KEY_PLAYER_NAME, _playerName);
		}
	}

	public string PlayerRank
	{
		get
		{
			if (_playerRank.Equals(kMasterPrefs.STRING_NOT_INITILIZED))
			{
				// The default reads element 0 of the economy's level list, so that list must be
				// non-empty whenever the rank cache is empty.
				_playerRank = playerPrefs.GetString(kMasterPrefs.KEY_PLAYER_RANK, GetPlayerRank(1));
			}

			return _playerRank;
		}

		set
		{
			_playerRank = value;
			playerPrefs.SetString(kMasterPrefs.KEY_PLAYER_RANK, _playerRank);
		}
	}

	public int TotalCoins
	{
		get
		{
			if (_totalCoins == kMasterPrefs.INT_NOT_INITILIZED)
			{
				// When nothing is stored, this falls back to the economy reader's DefaultCoin,
				// which is read on each cache miss.
				_totalCoins = playerPrefs.GetInt(kMasterPrefs.KEY_TOTAL_COINS, cEconomyReader.Instance.DefaultCoin);
			}

			return _totalCoins;
		}

		set
		{
			_totalCoins = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_TOTAL_COINS, _totalCoins);

		}
	}

	public int CurrentChessSetID
	{
		get
		{
			if (_currentChessSetID == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_currentChessSetID = playerPrefs.GetInt(kMasterPrefs.KEY_CURRENT_CHESS_SET_ID, kMasterPrefs.DEFAULT_CHESS_SET_ID);
			}

			return _currentChessSetID;
		}

		set
		{
			_currentChessSetID = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_CURRENT_CHESS_SET_ID, _currentChessSetID);

		}
	}

	public int OpponentRandomProfilePicIndex
	{
		get
		{
			if (_opponentProfilePicIndex == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_opponentProfilePicIndex = playerPrefs.GetInt(kMasterPrefs.KEY_OPP_PROFILE_PIC_INDEX, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _opponentProfilePicIndex;
		}

		set
		{
			_opponentProfilePicIndex = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_OPP_PROFILE_PIC_INDEX, _opponentProfilePicIndex);
		}
	}

	public int TotalGems
	{
		get
		{
			if (_totalGems == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_totalGems = playerPrefs.GetInt(kMasterPrefs.KEY_TOTAL_GEMS, cEconomyReader.Instance.DefaultGems);
			}

			return _totalGems;
		}

		set
		{
			_totalGems = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_TOTAL_GEMS, _totalGems);
		}
	}

	public int HackAttempted
	{
		get
		{
			if (_hackAttempted == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_hackAttempted = playerPrefs.GetInt(kMasterPrefs.KEY_HACK_ATTEMPTED, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _hackAttempted;
		}

		set
		{
			_hackAttempted = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_HACK_ATTEMPTED, _hackAttempted);
		}
	}

	
	public int PlayerXP
	{
		get
		{
			if (_playerXP == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_playerXP = playerPrefs.GetInt(kMasterPrefs.KEY_PLAYER_XP, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _playerXP;
		}

		set
		{
			_playerXP = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_PLAYER_XP, _playerXP);
		}
	}

	public int Trophies
	{
		get
		{
			if (_trophies == kMasterPrefs.INT_NOT_INITILIZED)
			{
				// New players start at DEFAULT_VALUE_TROPHIES (1200), not at zero.
				_trophies = playerPrefs.GetInt(kMasterPrefs.KEY_PLAYER_TROPHIES, kMasterPrefs.DEFAULT_VALUE_TROPHIES);
			}

			return _trophies;
		}

		set
		{

			_trophies = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_PLAYER_TROPHIES, _trophies);


		}
	}

	public int PlayerLevel
	{

		get
		{
			if (_playerLevel == kMasterPrefs.INT_NOT_INITILIZED)
			{
				// The level defaults to 1, the same level passed to GetPlayerRank for the default
				// rank.
				_playerLevel = playerPrefs.GetInt(kMasterPrefs.KEY_PLAYER_LEVEL, kMasterPrefs.DEFAULT_VALUE_ONE);
			}

			return _playerLevel;
		}

		set
		{
			_playerLevel = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_PLAYER_LEVEL, _playerLevel);
		}
	}


	public List<mChessSet>  ChessInventory
	{
		get
		{
			// An empty list triggers a reload. LoadChessSets adds a default set when none are
			// stored, so the list is non-empty after this call.
			if (_chessSetsInventory.Count == 0)
			{
				LoadChessSets();
			}

			return _chessSetsInventory;
		}

		set
		{
			// This replaces the list object outright and persists all of it. Callers still holding
			// the old list no longer affect what is saved.
			_chessSetsInventory = value;
			SaveChessSets();
		}
	}


	public List<int> PurchasedChatPacks
	{
		get
		{
			// Unlike the chess sets, no default pack is added. With nothing stored, this reload
			// runs on every access and leaves the list empty.
			if (_purchasedChatPacks.Count == 0)
			{
				LoadChatPacks ();
			}

			return _purchasedChatPacks;
		}

		set
		{
			// Pack keys at indices beyond the new count, left over from a longer list, stay in
			// prefs but are never read back.
			_purchasedChatPacks = value;
			SaveChatPacks ();
		}
	}



	public int GamesWon
	{
		get
		{
			if (_gamesWon == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_gamesWon = playerPrefs.GetInt(kMasterPrefs.KEY_GAMES_WON, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _gamesWon;
		}

		set
		{
			_gamesWon = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_GAMES_WON, _gamesWon);
		}
	}

	public int GamesLost
	{
		get
		{
			if (_gamesLost == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_gamesLost = playerPrefs.GetInt(kMasterPrefs.KEY_GAMES_LOST, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _gamesLost;
		}

		set
		{
			_gamesLost = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_GAMES_LOST, _gamesLost);
		}
	}


	public int TotalWinningCoins
	{
		get
		{
			if (_totalWinningCoins == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_totalWinningCoins = playerPrefs.GetInt(kMasterPrefs.KEY_TOTAL_WINNING_COINS, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _totalWinningCoins;
		}

		set
		{
			_totalWinningCoins = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_TOTAL_WINNING_COINS, _totalWinningCoins);
		}
	}


	public int ChampionshipsWon
	{

		get
		{
			if (_championshipsWon == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_championshipsWon = playerPrefs.GetInt(kMasterPrefs.KEY_CHAMPIONSHIPS_WON, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _championshipsWon;
		}

		set
		{

			_championshipsWon = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_CHAMPIONSHIPS_WON, _championshipsWon);


		}
	}

	public int TournamentWon
	{

		get
		{
			if (_tournamentsWon == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_tournamentsWon = playerPrefs.GetInt(kMasterPrefs.KEY_TOURNAMENTS_WON, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _tournamentsWon;
		}

		set
		{

			_tournamentsWon = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_TOURNAMENTS_WON, _tournamentsWon);
		}
	}



	public int WinningStreaks
	{
		get
		{
			if (_winningStreak == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_winningStreak = playerPrefs.GetInt(kMasterPrefs.KEY_WINNING_STREAK, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _winningStreak;
		}

		set
		{
			_winningStreak = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_WINNING_STREAK, _winningStreak);
		}
	}




	public string PictureURL
	{
		get
		{
			if (_pictureURL.Equals(kMasterPrefs.STRING_NOT_INITILIZED))
			{
				_pictureURL = playerPrefs.GetString(kMasterPrefs.KEY_PICTURE_URL, string.Empty);
			}

			return _pictureURL;
		}

		set
		{
			_pictureURL = value;
			playerPrefs.SetString(kMasterPrefs.KEY_PICTURE_URL, _pictureURL);
		}
	}


	public int CheckMateWins{
		get{
			if(_checkmateWins == kMasterPrefs.INT_NOT_INITILIZED){
				_checkmateWins = playerPrefs.GetInt(kMasterPrefs.KEY_CHECK_MATE_WINS, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}
			return _checkmateWins;
		}

		set{
			_checkmateWins = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_CHECK_MATE_WINS, _checkmateWins);
		}
	}

	public int TotalAIGames
	{
		get
		{
			if (_totalAIGames == kMasterPrefs.INT_NOT_INITILIZED)
			{
				_totalAIGames = playerPrefs.GetInt(kMasterPrefs.KEY_TOTAL_AI_GAMES, kMasterPrefs.DEFAULT_VALUE_ZERO);
			}

			return _totalAIGames;
		}

		set
		{
			_totalAIGames = value;
			playerPrefs.SetInt(kMasterPrefs.KEY_TOTAL_AI_GAMES, _totalAIGames);
		}
	}



	public bool Music
	{

		get
		{
			// Each get reads prefs, defaulting to on, so a value written elsewhere under the same
			// key is picked up.
			_music = playerPrefs.GetBool(kMasterPrefs.KEY_MUSIC, true);

			return _music;
		}

		set
		{

			_music = value;
			playerPrefs.SetBool(kMasterPrefs.KEY_MUSIC, _music);


		}
	}

	public bool GameMode3D
	{

		get
		{
			_gameMode3D = playerPrefs.GetBool(kMasterPrefs.KEY_GAME_MODE_3D, true);

			return _gameMode3D;
		}

		set
		{

			_gameMode3D = value;
			playerPrefs.SetBool(kMasterPrefs.KEY_GAME_MODE_3D, _gameMode3D);


		}
	}

	public bool IsTutorialCompleted
	{

		get
		{
			_isTutorialCompleted = playerPrefs.GetBool(kMasterPrefs.KEY_IS_TUTORIAL_COMPLETED, false);

			return _isTutorialCompleted;
		}

		set
		{
			_isTutorialCompleted = value;
			playerPrefs.SetBool(kMasterPrefs.KEY_IS_TUTORIAL_COMPLETED, _isTutorialCompleted);
		}
	}

	public bool IsFacebookRewardGiven
	{
		get
		{
			_isFacebookRewardGiven = playerPrefs.GetBool(kMasterPrefs.KEY_FACEBOOK_REWARD_ON_LOGIN, false);

			return _isFacebookRewardGiven;
		}

		set
		{
			_isFacebookRewardGiven = value;
			playerPrefs.SetBool(kMasterPrefs.KEY_FACEBOOK_REWARD_ON_LOGIN, _isFacebookRewardGiven);
		}
	}


	public bool Sfx
	{

		get
		{
			_sfx = playerPrefs.GetBool(kMasterPrefs.KEY_SFX, true);
			return _sfx;

		}

		set
		{

			_sfx = value;
			playerPrefs.SetBool(kMasterPrefs.KEY_SFX, _sfx);


		}
	}
	public bool Vibration
	{

		get
		{
			_vibration = playerPrefs.GetBool(kMasterPrefs.KEY_VIBRATION, true);

			return _vibration;
		}

		set
		{

			_vibration = value;
			playerPrefs.SetBool(kMasterPrefs.KEY_VIBRATION, _vibration);


		}
	}


	public bool IgnoreChat
	{

		get
		{
			_ignoreChat = playerPrefs.GetBool(kMasterPrefs.KEY_IGNORE_CHAT, false);

			return _ignoreChat;
		}

		set
		{

			_ignoreChat = value;
			playerPrefs.SetBool(kMasterPrefs.KEY_IGNORE_CHAT, _ignoreChat);


		}
	}


	public bool Notification
	{
		get
		{
			_notification = playerPrefs.GetBool(kMasterPrefs.KEY_NOTIFICATION, true);

			return _notification;
		}

		set
		{

			_notification = value;
			playerPrefs.SetBool(kMasterPrefs.KEY_NOTIFICATION, _notification);


		}
	}

	/// <summary>
	/// Below are the only responsible methods to read and write chess sets
	/// </summary>
	public void LoadChessSets()
	{

		// The fallback is the current in-memory count. On a first load the list is empty, so a
		// missing key yields 0; a reload over a populated list with the key absent would read that
		// many entries built from field defaults.
		int count = playerPrefs.GetInt(kMasterPrefs.KEY_CHESS_SET_COUNT, _chessSetsInventory.Count);
		// A fresh list is built, so references handed out earlier by ChessInventory stop tracking
		// the inventory.
		_chessSetsInventory = new List<mChessSet>();

		mChessSet chessSet = null;
		for (int index = 0; index < count; index++)
		{
			// Each field falls back to the value a new mChessSet already holds. A key is the
			// prefix plus the index, so KEY_CHESS_SET_ID plus 2 gives KEY_CHESS_SET_ID2.
			chessSet = new mChessSet();

			chessSet.SetType = (SetType)playerPrefs.GetInt(kMasterPrefs.KEY_CHESS_SET_TYPE + index, (int)chessSet.SetType);
			chessSet.SetID  = playerPrefs.GetInt(kMasterPrefs.KEY_CHESS_SET_ID + index, chessSet.SetID);
			chessSet.Name  = playerPrefs.GetString(kMasterPrefs.KEY_CHESS_SET_NAME + index, chessSet.Name);
			chessSet.Cost  = playerPrefs.GetInt(kMasterPrefs.KEY_CHESS_SET_COST + index, chessSet.Cost);
			chessSet.UnlockedLevel = playerPrefs.GetInt(kMasterPrefs.KEY_CHESS_SET_UNLOCKED_LEVEL + index, chessSet.UnlockedLevel);
			chessSet.BaseExtraTime = playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_BASE_EXTRA_TIME + index, chessSet.BaseExtraTime);
			chessSet.BonusExtraTime = playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_BONUS_EXTRA_TIME + index, chessSet.BonusExtraTime);
			chessSet.Undo = playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_UNDO + index, chessSet.Undo);
			chessSet.Hint = playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_HINT + index, chessSet.Hint);
			chessSet.CheckMateBonus = playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_CHECK_MATE_BONUS + index, chessSet.CheckMateBonus);

			chessSet.Energy = playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_ENERGY + index, chessSet.Energy);
			chessSet.MaxEnergy = playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_MAX_ENERGY + index, chessSet.MaxEnergy);
			chessSet.RechargeCost = playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_RECHARGE_COST + index, chessSet.RechargeCost);
			chessSet.CostType = (CostType)playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_COST_TYPE + index, (int)chessSet.CostType);
			chessSet.RechargeCostType = (CostType)playerPrefs.GetInt (kMasterPrefs.KEY_CHESS_SET_RECHARGE_COST_TYPE + index, (int)chessSet.RechargeCostType);

			_chessSetsInventory.Add(chessSet);	
		}

		// With no stored sets, the player gets the economy's first set and the current set is
		// reset to the default ID. The result is saved, so the next load finds a count of 1.
		if (count < 1)
		{
			_chessSetsInventory.Add(cEconomyReader.Instance.ChessSetsList[0]);
			CurrentChessSetID = kMasterPrefs.DEFAULT_CHESS_SET_ID;
			SaveChessSets();
		}
	}

	private void SaveChessSets()
	{
		// The count is written first, and loads read only that many indices. Stale keys left above
		// it after a removal are therefore ignored.
		playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_COUNT, _chessSetsInventory.Count);

		mChessSet chessSet = null;
		for (int index = 0; index < _chessSetsInventory.Count; index++)
		{
			chessSet =  _chessSetsInventory[index];

			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_ID + index, chessSet.SetID);
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_TYPE + index, (int)chessSet.SetType);
			playerPrefs.SetString(kMasterPrefs.KEY_CHESS_SET_NAME + index, chessSet.Name);
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_COST + index, chessSet.Cost);
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_UNLOCKED_LEVEL + index, chessSet.UnlockedLevel);
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_BASE_EXTRA_TIME + index, chessSet.BaseExtraTime);
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_BONUS_EXTRA_TIME + index, chessSet.BonusExtraTime);
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_UNDO + index, chessSet.Undo);
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_HINT + index, chessSet.Hint);		
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_CHECK_MATE_BONUS + index, chessSet.CheckMateBonus);
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_ENERGY + index, chessSet.Energy);		
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_MAX_ENERGY + index, chessSet.MaxEnergy);	
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_RECHARGE_COST + index, chessSet.RechargeCost);	
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_COST_TYPE + index, (int)chessSet.CostType);	
			playerPrefs.SetInt(kMasterPrefs.KEY_CHESS_SET_RECHARGE_COST_TYPE + index, (int)chessSet.RechargeCostType);

		}

	}

	public void UpdateChessSet(mChessSet chessSet, int index)
	{
		// The index must be inside the list, or the List indexer throws
		// ArgumentOutOfRangeException.
		_chessSetsInventory[index] = chessSet;
		SaveChessSets ();
	}

	public void AddChessSet(mChessSet chessSet)
	{
		// A set whose SetID is already present is ignored, so the inventory never holds two sets
		// with the same ID.
		if (!IsChessSetPurchased (chessSet.SetID)) 
		{
			_chessSetsInventory.Add (chessSet);
			SaveChessSets ();
		}
	}

	public bool IsChessSetPurchased(int chessSetId)
	{
		// This scans the field directly rather than the lazy getter, so it relies on Open having
		// loaded the inventory.
		for (int index = 0; index < _chessSetsInventory.Count; index++) 
		{
			if (chessSetId == _chessSetsInventory [index].SetID) 
			{
				return true;
			}
		}

		return false;
	}

	public mChessSet GetChessSetFromInventory(int chessSetId)
	{
		// This returns the first set with a matching SetID, or null when none matches.
		for (int index = 0; index < _chessSetsInventory.Count; index++) 
		{
			if (chessSetId == _chessSetsInventory [index].SetID) 
			{
				return _chessSetsInventory [index];
			}
		}

		return null;
	}

	public void RemoveChessSet(mChessSet chessSet)
	{
		// List.Remove drops the first equal element. If none is found the list is unchanged, but
		// it is still saved.
		_chessSetsInventory.Remove(chessSet);
		SaveChessSets ();
	}
	private void LoadChatPacks()
	{
		// This appends to the existing list instead of replacing it. The getter calls it only
		// while the list is empty, so entries are not doubled.
		int count = playerPrefs.GetInt(kMasterPrefs.KEY_CHAT_PACK_COUNT, _purchasedChatPacks.Count);
		
		for (int index = 0; index < count; index++)
		{
			// A missing ID key reads as 0.
			_purchasedChatPacks.Add(playerPrefs.GetInt(kMasterPrefs.KEY_CHAT_PACK_ID + index, 0));	
		}
	}

	public void AddChatPack(int chatPackId)
	{
		// Duplicate pack IDs are ignored, and nothing is saved for them.
		if (!_purchasedChatPacks.Contains (chatPackId)) 
		{
			_purchasedChatPacks.Add(chatPackId);
			SaveChatPacks ();
		}
	}

	public void SaveChatPacks()
	{
		playerPrefs.SetInt(kMasterPrefs.KEY_CHAT_PACK_COUNT, _purchasedChatPacks.Count);
		
		for (int index = 0; index < _purchasedChatPacks.Count; index++)
		{
			playerPrefs.SetInt(kMasterPrefs.KEY_CHAT_PACK_ID + index, _purchasedChatPacks[index]);
		}
	}
	
	private string GetPlayerRank(int level)
	{
		// Levels are 1-based, so level 1 reads element 0. A level below 1 or past the end of the
		// list throws.
		mLevel details = cEconomyReader.Instance.LevelProgressList[level - 1];
		
		return details.Rank;
	}
	
	private string GetPlayerID()
	{
		// Unity's integer Range excludes the upper bound, so the result runs from 10000000 to
		// 99999998.
		return Random.Range(10000000, 99999999).ToString();
	}
	
	private string GetGuestName()
	{
		// This reads PlayerID, which generates and caches an ID if none has been loaded yet.
		return kMasterPrefs.DEFAULT_GUEST + PlayerID;
	}

	public void SavePendingPurchase(mStoreRecipt storeRecipt)
	{
		// The flag is cleared first, so a null receipt leaves nothing pending. The old receipt
		// keys stay in prefs but are ignored while the flag is false.
		playerPrefs.SetBool(kMasterPrefs.KEY_PENDING_PURCHASE_AVAILABLE, false);

		if (storeRecipt != null) 
		{
			playerPrefs.SetBool(kMasterPrefs.KEY_PENDING_PURCHASE_AVAILABLE, true);

			playerPrefs.SetString (kMasterPrefs.KEY_RECIPT_IAP, storeRecipt.Receipt);
			playerPrefs.SetString (kMasterPrefs.KEY_SIGNATURE_IAP, storeRecipt.Signature);
			playerPrefs.SetString (kMasterPrefs.KEY_CURRENCY_CODE_IAP, storeRecipt.CurrencyCode);
			// The price is stored as an int and read back through a uint cast.
			playerPrefs.SetInt (kMasterPrefs.KEY_PURCHASE_PRICE_IAP, (int)storeRecipt.PurchasePrice);
			playerPrefs.SetString (kMasterPrefs.KEY_PRODUCT_ID_IAP, storeRecipt.ProductID);
		}
	}

	public mStoreRecipt GetPendingPurchase()
	{
		// The method never updates the cache itself.
		mStoreRecipt pendingPurchase = null; 
		
		// This flag gates every other receipt key: when it is false the method returns null,
		// whatever else is stored.
		bool isPendingPurchseAvailable = playerPrefs.GetBool(kMasterPrefs.KEY_PENDING_PURCHASE_AVAILABLE, false);

		if (isPendingPurchseAvailable) 
		{
			pendingPurchase = new mStoreRecipt ();

			pendingPurchase.Receipt = playerPrefs.GetString (kMasterPrefs.KEY_RECIPT_IAP, string.Empty);
			pendingPurchase.Signature = playerPrefs.GetString (kMasterPrefs.KEY_SIGNATURE_IAP, string.Empty);
			pendingPurchase.CurrencyCode = playerPrefs.GetString (kMasterPrefs.KEY_CURRENCY_CODE_IAP, string.Empty);
			pendingPurchase.PurchasePrice = (uint)playerPrefs.GetInt (kMasterPrefs.KEY_PURCHASE_PRICE_IAP, 0);
			pendingPurchase.ProductID = playerPrefs.GetString (kMasterPrefs.KEY_PRODUCT_ID_IAP, string.Empty);
		}

		return pendingPurchase;
	}
}
