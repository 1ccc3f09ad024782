/*
 * Loads the game's economy table from a comma-separated text asset into lists of rooms, chess
 * sets, levels, market items, chat packs and text lines, and exposes them with fallback constants.
 * The file is read in sections: a marker line whose first field names the section, one heading
 * line that is skipped, data rows, and an [END] row. Each data row is routed by its section's
 * marker to a loader that reads columns by position. Open must run before any list is read, since
 * it creates the lists the loaders append to.
 */
using System.Collections.Generic;

using UnityEngine;

public class kEconomyReader{

	/// <summary>
	/// Markers are compared with the first comma field of a marker line, so anything after a comma
	/// on that line is ignored.
	/// </summary>
	public const string GENERAL_SETTINGS = "[GENERAL SETTINGS]";

	public const string ROOMS = "[ROOMS]";
	public const string COINS_MARKET = "[COINS MARKET]";
	public const string GEMS_MARKET = "[GEMS MARKET]";
	public const string SCEANRIO_BASED_GAMES = "[SCEANRIO BASED GAMES]";
	public const string CHAT_PACKS = "[CHAT PACKS]";
	public const string OPPONENT_NAMES = "[OPPONENT NAMES]";

	public const string MATCHMAKING_TIPS = "[MATCHMAKING TIPS]";

	public const string CHESS_SETS = "[CHESS SETS]";
	public const string LEVEL_PROGRESS = "[LEVEL PROGRESS]";
	public const string LOADING_TEXT = "[LOADING FUN]";

	public const string END = "[END]";

	/// <summary>
	/// Name passed to Resources.Load, which finds the asset without its extension under a Resources
	/// folder.
	/// </summary>
	public const string ECONOMY_FILE_NAME = "Economy";

	/// <summary>
	/// Fallbacks that cEconomyReader returns when the general settings row did not set the matching
	/// field.
	/// </summary>
	public const int DEFAULT_COINS = 250;
	public const int DEFAULT_GEMS = 0;
	public const int FACEBOOK_LOGIN_REWARD = 10; //10 coins will be rewarded on FbLogin
	public const int CHECKMATE_BONUS_COINS_PER_POINT = 500;

	/// <summary>
	/// Returned by LoadingTextList when the economy file gives no loading-text rows.
	/// </summary>
	public static readonly List<string> kLoadingTipsList = new List<string>
	{
		"Preparing chess board....",
		"Polishing pieces...",
		"Petting pawns...",
		"Trying to castle Knight...",
		"High-fiving Kasparaov...",
		"Crafting new set...",
		"Analyzing with Anand...",
		"Randomizing layout...",
		"Spectating rook race...",
		"Dining with Queen...",
	};
}

public class cEconomyReader : Singleton<cEconomyReader> {

	/// <summary>
	/// -1 marks a value the file did not supply. Any value below 0 makes the property return the
	/// kEconomyReader constant instead, while a loaded 0 is kept.
	/// </summary>
	private int _defaultCoins = -1;
	private int _defaultGems = -1;
	private int _facebookLoginReward = -1; //10 coins will be rewarded on FbLogin
	private int _checkMateBonusCoinPerPoint = -1;
	private List<mRoom> _roomList;
	private List<mLevel> _levelProgressList;
	private List<mChessSet> _chessSetsList;
	private List<mInapp> _coinsMarketItemList;
	private List<mInapp> _gemsMarketItemList;
	private List<string> _scanriosBaseGameList;
	private List<string> _opponentNamesList;
	private List<mChat> _chatPacksList;
	private List<string> _loadingTextList;
	private List<string> _matchMakingTipList;

	public List<mRoom> RoomList{
		get{
			return _roomList;
		}
	}

	public List<string> MatchMakingTipList{
		get{
			return _matchMakingTipList;
		}
	}

	/// <summary>
	/// An empty loaded list is replaced by the ten built-in tips, so callers always get entries.
	/// </summary>
	public List<string> LoadingTextList{
		get{
			if(_loadingTextList.Count < 1){
				return kEconomyReader.kLoadingTipsList;
			}
			return _loadingTextList;
		}
	}
	public List<mLevel> LevelProgressList{
		get{
			return _levelProgressList;
		}
	}

	public List<mChat> ChatPackList{
		get{
			return _chatPacksList;
		}
	}

	public List<string> OpponentsNameList{
		get{
			return _opponentNamesList;
		}
	}

	public List<mInapp> CoinMarketItems{
		get{
			return _coinsMarketItemList;
		}
	}

	public List<mInapp> GemsMarketItems{
		get{
			return _gemsMarketItemList;
		}
	}

	public List<mChessSet> ChessSetsList{
		get{
			return _chessSetsList;
		}
	}

	public List<string> ScanriosBaseGameList{
		get{
			// Unlike the loading text, this has no fallback: an empty list is logged and still
			// returned.
			if(_scanriosBaseGameList.Count < 1){
				Debug.LogError("Scanrios Based Game List is Empty");
			}
			return _scanriosBaseGameList;
		}
	}

	public int DefaultCoin{
		get{
			if(_defaultCoins < 0){
				return kEconomyReader.DEFAULT_COINS;
			}
			return _defaultCoins;
		}
	}

	public int CheckMateBonusCoinsPerPoint{
		get{
			if(_checkMateBonusCoinPerPoint < 0){
				return kEconomyReader.CHECKMATE_BONUS_COINS_PER_POINT;
			}
			return _checkMateBonusCoinPerPoint;
		}
	}

	public int FacebookLoginReward{
		get{
			if(_facebookLoginReward < 0){
				return kEconomyReader.FACEBOOK_LOGIN_REWARD;
			}
			return _facebookLoginReward;
		}
	}

	public int DefaultGems{
		get{
			if(_defaultGems < 0){
				return kEconomyReader.DEFAULT_GEMS;
			}
			return _defaultGems;
		}
	}

	public void Open(){
		InitlizeLists();
		LoadEconomy();
	}

	/// <summary>
	/// Recreating every list on each Open means a second load replaces earlier data rather than
	/// appending to it.
	/// </summary>
	private void InitlizeLists(){
		_roomList = new List<mRoom>();
		_levelProgressList = new List<mLevel>();
		_chessSetsList = new List<mChessSet>();
		_gemsMarketItemList = new List<mInapp>();
		_coinsMarketItemList = new List<mInapp>();
		_scanriosBaseGameList = new List<string>();
		_opponentNamesList = new List<string>();
		_chatPacksList = new List<mChat>();
		_loadingTextList = new List<string>();
		_matchMakingTipList = new List<string>();
	}

	public void Close(){
	}

	void LoadEconomy()
	{
		TextAsset textAsset = Resources.Load(kEconomyReader.ECONOMY_FILE_NAME) as TextAsset;	//initial path is Resource location
     	  
		if(textAsset != null)
		{
			System.IO.StringReader reader = new System.IO.StringReader (textAsset.text);
			if (reader != null) {
				string sectionID = "";
				// The outer loop reads one marker line per section, and the inner loop consumes
				// that section's heading and rows up to [END], so the next outer read lands on the
				// following marker. Example: [ROOMS], a heading, two rows and [END] add two rooms.
				while ((sectionID = reader.ReadLine()) != null) {
					var markerElements = sectionID.Split(',');
					sectionID = markerElements[0];
					// The first line after a marker is taken as the column heading and skipped, so
					// a section needs that line even with no data rows.
					bool skipSectionHeading = false;
					string line = "";
					while ((line = reader.ReadLine ()) != null) {
						var elements = line.Split(',');
						if(elements[0].Equals(kEconomyReader.END))
							break;
						else if(!skipSectionHeading){
							skipSectionHeading = true;
							continue;
						}
						else{
							switch(sectionID){

								 case kEconomyReader.GENERAL_SETTINGS:  
									  LoadGeneralSettings(elements);  
									  break; 

								 case kEconomyReader.ROOMS:  
									  LoadRooms(elements);  
									  break;  

								 case kEconomyReader.CHESS_SETS:  
									  LoadChessSets(elements); 
									  break;

								 case kEconomyReader.LEVEL_PROGRESS:  
									  LoadLevelProgress(elements);  
									  break;

								 case kEconomyReader.COINS_MARKET:  
									  LoadCoinsMarket(elements);  
									  break;

								 case kEconomyReader.GEMS_MARKET:  
									  LoadGemsMarket(elements);  
									  break;

								  case kEconomyReader.SCEANRIO_BASED_GAMES :	
									  LoadSceanrioBaseGames(elements);	
									  break;
											 
								  case kEconomyReader.CHAT_PACKS :	
									  LoadChatPacks(elements);	
									  break;

								  case kEconomyReader.OPPONENT_NAMES :	
									  LoadOpponentNames(elements);
									  break;

									 case kEconomyReader.LOADING_TEXT:  
									  LoadLoadingText(elements);  
									  break;

								 case kEconomyReader.MATCHMAKING_TIPS : 
									  LoadMatchMakingTips(elements); 
									  break;

									  // An unknown marker logs each of its rows and drops them,
									  // and reading resumes after its [END].
									  default:  
									  Debug.LogError("Invalid SectionID : " + sectionID); 
									  break;
							}
						}
					}
				}
			}
		}

        Resources.UnloadAsset(textAsset);
	}

	/// <summary>
	/// All four converters map an empty cell or a single dash to the type's zero value (0, '\0',
	/// false) and otherwise parse, throwing on text they cannot parse.
	/// </summary>
	float toFloat(string val){
		if (val.Length == 0 || val == "-")
			return 0f;
		// The sheet writes decimals with a dot, whatever the device's culture.
		return float.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
	}

	int toInt(string val){
		if (val.Length == 0 || val == "-")
			return 0;
		return System.Convert.ToInt32(val);
	}

	char toChar(string val){
		if (val.Length == 0 || val == "-")
			return '\0';
		// Convert.ToChar needs a string of exactly one character.
		return System.Convert.ToChar(val);
	}

	bool toBool(string val){
		if (val.Length == 0 || val == "-")
			return false;
		// bool.Parse accepts True or False in any letter case.
		return bool.Parse(val);
	}

	/// <summary>
	/// Reads the general row: default coins, default gems, Facebook reward and checkmate coins per
	/// point. If several rows appear, the last one wins.
	/// </summary>
	private void LoadGeneralSettings(string[] elements){
		_defaultCoins = this.toInt(elements[0]);
		_defaultGems = this.toInt(elements[1]);
		_facebookLoginReward = this.toInt(elements[2]);
		_checkMateBonusCoinPerPoint = this.toInt(elements[3]);
	}

	/// <summary>
	/// Columns 0 to 16 are positional; a row with fewer fields throws IndexOutOfRangeException.
	/// </summary>
	private void LoadRooms(string[] elements){
		mRoom room = new mRoom();
		room.ID = this.toInt(elements[0]);
		room.City = elements[1];
		room.Country = elements[2];
		room.Location = elements[3];
		room.EntryFee = this.toInt(elements[4]);
		room.Prize = this.toInt(elements[5]);
		room.UnlockedLevel = this.toInt(elements[6]);
		room.BaseTime = this.toInt(elements[7]);
		room.isUndoAllowed = this.toBool(elements[8]);
		room.isHintAllowed = this.toBool(elements[9]);
		room.WinXP = this.toInt(elements[10]);
		room.LostXP = this.toInt(elements[11]);
		room.isGrandMasterMode = this.toBool(elements[12]);
		room.GrandMasterGame = this.toInt(elements[13]);
		room.InitialReviewTime = this.toInt(elements[14]);
		room.AIDifficultyLevel = this.toInt(elements[15]);
		room.GamePlayModeType = (GameModeType)this.toInt(elements[16]);
		_roomList.Add(room);
	}

	private void LoadCoinsMarket(string[] elements){
			mInapp item = new mInapp();
			item.ID = this.toInt(elements[0]);
			item.Amount = this.toInt(elements[1]);
			item.Title = elements[2];
			item.BundleName = elements[3];
			// Enum columns hold numbers and are cast directly, so a number with no named member is
			// kept as that number.
			item.BannerType = (IAPBannerType) this.toInt(elements[4]);
			item.ProductType = (IAPProductType) this.toInt(elements[5]);
			item.IAPType = (InappType) this.toInt(elements[6]);
			item.Price = this.toFloat(elements[7]);
			_coinsMarketItemList.Add(item);
	}

	private void LoadSceanrioBaseGames(string[] elements){
		_scanriosBaseGameList.Add(elements[0]);
	}
	private void LoadGemsMarket(string[] elements){
		mInapp item = new mInapp();
			item.ID = this.toInt(elements[0]);
			item.Amount = this.toInt(elements[1]);
			item.Title = elements[2];
			item.BundleName = elements[3];
			item.BannerType = (IAPBannerType) this.toInt(elements[4]);
			item.ProductType = (IAPProductType) this.toInt(elements[5]);
			item.IAPType = (InappType) this.toInt(elements[6]);
			item.Price = this.toFloat(elements[7]);
			_gemsMarketItemList.Add(item);
	}

	private void LoadChessSets(string[] elements){
		mChessSet chessSet = new mChessSet();
		chessSet.SetType = (SetType) this.toInt(elements[0]);
		chessSet.SetID = this.toInt(elements[1]);
		chessSet.Name = elements[2];
		chessSet.Cost = this.toInt(elements[3]);
		chessSet.UnlockedLevel = this.toInt(elements[4]);
		chessSet.BaseExtraTime = this.toInt(elements[5]);
		chessSet.BonusExtraTime = this.toInt(elements[6]);
		chessSet.Undo = this.toInt(elements[7]);
		chessSet.Hint = this.toInt(elements[8]);
		chessSet.CheckMateBonus = this.toInt(elements[9]);
		// Energy and MaxEnergy both come from column 10, so every loaded set starts at full
		// energy. Columns 11 to 13 are the recharge cost and the two cost types.
		chessSet.Energy = this.toInt(elements[10]);
		chessSet.MaxEnergy = this.toInt(elements[10]);
		chessSet.RechargeCost = this.toInt(elements[11]);
		chessSet.CostType = (CostType) this.toInt(elements[12]);
		chessSet.RechargeCostType = (CostType)this.toInt(elements[13]);
		_chessSetsList.Add(chessSet);
	}

	private void LoadLevelProgress(string[] elements){
		mLevel level = new mLevel();
		level.Rank = elements[0];
		level.ID = this.toInt(elements[1]);
		level.XPPerLevel = this.toInt(elements[2]);
		level.TotalXPRequired = this.toInt(elements[3]);
		_levelProgressList.Add(level);
	}

	private void LoadOpponentNames(string[] elements){
		_opponentNamesList.Add(elements[0]);
	}

	private void LoadChatPacks(string[] elements){
		mChat chatPack = new mChat();
		chatPack.ChatPackID = this.toInt(elements[0]);
		chatPack.Title = elements[1];
		chatPack.PriceType = this.toInt(elements[2]);
		chatPack.Price = this.toInt(elements[3]);
		// Column 4 holds the message count n, and the messages fill columns 5 to 4 + n. For
		// example, the row 7,Greetings,0,50,2,Hi,Good game gives two messages. Because rows are
		// split on commas, a message cannot contain one.
		int length = this.toInt(elements[4]);
		string [] messages = new string[length];
		for(int i = 0 ; i <messages.Length ; i++){
			messages[i] = elements[i+5];
		}	
		chatPack.Messages = messages;
		_chatPacksList.Add(chatPack);
	}

	private void LoadLoadingText(string[] elements){
		_loadingTextList.Add(elements[0]);
	}

	private void LoadMatchMakingTips(string[] elements){
		_matchMakingTipList.Add(elements[0]);
	}
}
