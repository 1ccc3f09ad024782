/*
 * Keeps the local player's profile and the current opponent's profile in memory, and writes every
 * change to the player's stats through to cMasterPrefs. LoadPlayerData must run before any other
 * player method, because those methods read or change the player object that it creates. The
 * opponent is filled in one of three ways: from the Photon room's custom properties, generated at
 * random around the player's own stats for an AI match, or from the tutorial trainer settings.
 * Betting keeps a stake in betCoins between placing a bet and paying it out. Open and Close show
 * and dismiss the profile view.
 */
using UnityEngine;
using System;
using Photon;

public class cPlayer : Singleton<cPlayer>
{
	/// <summary>
	/// Null until LoadPlayerData runs. Each mutator below changes this object first and then copies
	/// the new value into cMasterPrefs, so the two stay in step.
	/// </summary>
	public mPlayer player;

	/// <summary>
	/// The stake held between BetCoins or BetAllcoins and the payout. AddDoubleBetCoins and
	/// AddBetCoins both set it back to 0.
	/// </summary>
	private int betCoins = 0;

	private cPlayerView playerView;

	/// <summary>
	/// Each Load*Data method below replaces this object with a new one, and RemoveOpponentInfo sets
	/// it to null.
	/// </summary>
	public mPlayer opponent;

	public void Open ()
	{
		// A fresh view is built on every Open. Close asks that same instance to animate out, so
		// Close must not be called before Open.
		playerView = new cPlayerView ();
		playerView.Open ();
	}

	public void LoadPlayerData ()
	{
		player = new mPlayer ();
		cMasterPrefs masterPrefs = Singleton<cMasterPrefs>.Instance;
		player.Name = masterPrefs.PlayerName;
		player.Level= masterPrefs.PlayerLevel;
		player.XP = masterPrefs.PlayerXP;
		player.TotalCoins = masterPrefs.TotalCoins;
		player.TotalGems = masterPrefs.TotalGems;
		player.GamesWon = masterPrefs.GamesWon;
		player.GamesLost = masterPrefs.GamesLost;
		player.TotalWinningCoins = masterPrefs.TotalWinningCoins;
		player.WinningStreaks = masterPrefs.WinningStreaks;
		player.ChampionshipsWon = masterPrefs.ChampionshipsWon;
		player.TournamentsWon = masterPrefs.TournamentWon;
		player.PictureURL = masterPrefs.PictureURL;
		player.ChessSetID = masterPrefs.CurrentChessSetID;
		player.Trophies = masterPrefs.Trophies;
		// Rank is worked out from Level, so Level has to be assigned above first. A saved level
		// below 1 would give GetPlayerRank an out-of-range index.
		player.Rank = GetPlayerRank (player.Level);



		// The picture download starts only when a URL was saved.
		if (!string.IsNullOrEmpty (player.PictureURL)) {
			Singleton<cFacebook> .Instance.DownloadImage (player.PictureURL);
		}
	}

	public int GetTotalPlayedGames(){
		return player.GamesWon + player.GamesLost;
	}

	public void LoadOpponentData ()
	{
		opponent = new mPlayer ();
		PhotonPlayer photonPlayer = Singleton<cNetwork>.Instance.photonRoom.Opponent;
		opponent.Name = photonPlayer.name;
		
		// Each property is optional. A missing key leaves the field at its default (0 for ints,
		// null for the URL). A value that is present must be a boxed int, or the cast throws.
		object data;
		if(photonPlayer.customProperties.TryGetValue(kPhoton.KEY_LEVEL,out data))
		opponent.Level = (int) data;

		object trophies;
		if(photonPlayer.customProperties.TryGetValue(kPhoton.KEY_TROPIES,out trophies))
		opponent.Trophies = (int) trophies;


		object gamesWon;
		if(photonPlayer.customProperties.TryGetValue(kPhoton.KEY_GAMES_WON,out gamesWon))
		opponent.GamesWon = (int) gamesWon;

		object gamesLost;
		if(photonPlayer.customProperties.TryGetValue(kPhoton.KEY_GAMES_LOST,out gamesLost))
		opponent.GamesLost = (int) gamesLost;

		object chessSetId;
		if(photonPlayer.customProperties.TryGetValue(kPhoton.KEY_CHESS_SET_ID,out chessSetId))
		opponent.ChessSetID = (int) chessSetId;
	
		object pictureURL;
		if(photonPlayer.customProperties.TryGetValue(kPhoton.KEY_PICTURE_URL,out pictureURL))
		opponent.PictureURL = pictureURL.ToString();


		// The download starts only when the opponent sent a non-empty picture URL.
		if (!string.IsNullOrEmpty (opponent.PictureURL)) {
			Singleton<cFacebook> .Instance.DownloadOpponentPicture (opponent.PictureURL);
		}

	}

	public void LoadAIData ()
	{
		opponent = new mPlayer ();
		// Unity's int Random.Range leaves out its upper bound. For player level 3 the draw is
		// -2..7, the absolute value turns that into 0..7, and a result of 0 is raised to 1.
		int level = Mathf.Abs (UnityEngine.Random.Range (player.Level - 5, player.Level + 5));
		opponent.Level = level == 0 ? 1 : level;
		// The same draw-then-Abs pattern keeps these stats non-negative while placing them near
		// the player's own values.
		opponent.GamesWon = Mathf.Abs (UnityEngine.Random.Range (player.GamesWon - 50, player.GamesWon + 50));
		opponent.GamesLost = Mathf.Abs (UnityEngine.Random.Range (player.GamesLost - 50, player.GamesLost + 50));
		opponent.WinningStreaks = Mathf.Abs (UnityEngine.Random.Range (0, 10));
		opponent.TotalWinningCoins = Mathf.Abs (UnityEngine.Random.Range (player.TotalWinningCoins - 1000, player.TotalWinningCoins + 1000));
		opponent.TournamentsWon = Mathf.Abs (UnityEngine.Random.Range (player.TournamentsWon - 10, player.TournamentsWon + 10));

		// Trophies depend on the selected room. Index 0 keeps the range 800..1799. For index 2,
		// upperLimit is 800+300=1100 and lowerLimit is 950, so the draw gives 950..1099.
		int selectedRoomIndex = Singleton<cRoomSelection>.Instance.GetSelectedRoomIndex ();
		
		int upperLimit = 1800;
		int lowerLimit = 800;
		
		if (selectedRoomIndex >= 1) {
			upperLimit = lowerLimit + 150*(selectedRoomIndex);
			lowerLimit = upperLimit - 150;
		}
		
		
		int trophies = UnityEngine.Random.Range (lowerLimit, upperLimit);
		opponent.Trophies = trophies == 0 ? 1 : trophies;

		//Randomly play a random chess set from the available chess sets..

		int i = UnityEngine.Random.Range(0,2);

		// i is 0 or 1 with equal chance. On 0 the opponent gets a set unlocked at the AI's level;
		// otherwise it gets the first standard set.
		if(i == 0)
		{
			// The upper bound is the count of unlocked sets and is excluded, so the draw runs from
			// index 0 up to the last unlocked set, inclusive.
			opponent.ChessSetID = Singleton<cMarket>.Instance.standardSetList[UnityEngine.Random.Range(0,Singleton<cChessSet>.Instance.GetStandardUnlockedChessSetIndex(level))].SetID;

		}
		else
		{
			opponent.ChessSetID = Singleton<cMarket> .Instance.standardSetList[0].SetID;
		}


		bool isSilhouette;
		// A coin flip decides whether matchmaking hands back a silhouette picture. That call also
		// sets the opponent's name, which is why Name is not assigned here.
		if (UnityEngine.Random.Range (0, 2) == 0) {
			isSilhouette = true;		
		} else {
			isSilhouette = false;		
		}

		opponent.Picture = (Texture2D)Singleton<cMatchMaking>.Instance.GetNextOpponentProfilePictureAndSetName(isSilhouette);

	}

	public void LoadOpponentDataInTutorial (){
		cTutorial tutorial = Singleton<cTutorial>.Instance;

		opponent = new mPlayer ();
		opponent.Name = tutorial.trainerName;
		opponent.Level = tutorial.trainerLevel;
		opponent.Trophies = tutorial.trainerTrophies;
		opponent.ChessSetID = Singleton<cMarket> .Instance.standardSetList[0].SetID;


		// The tutorial opponent always uses the first standard chess set and the trainer picture.
		opponent.Picture = (Texture2D)Singleton<cMatchMaking>.Instance.GetTrainerJoePicture();
	}


	public void SetPlayerName (string name)
	{
		player.Name = name;
		Singleton<cMasterPrefs>.Instance.PlayerName = name;
	}

	public void SetPictureURL (string pictureURL)
	{
		player.PictureURL = pictureURL;
		Singleton<cMasterPrefs>.Instance.PictureURL = pictureURL;
	}

	public void RemoveOpponentInfo ()
	{
		opponent = null;
	}

	public string GetPlayerRank (int level)
	{
		// Level 1 maps to element 0. The caller must pass a level from 1 up to the length of the
		// list.
		mLevel l = Singleton<cEconomyReader>.Instance.LevelProgressList [level - 1];
		return l.Rank;
	}

	public void GiveFacebookReward ()
	{
		// The reward is paid only once, because the saved flag is set straight after the gems are
		// added.
		if (Singleton<cMasterPrefs>.Instance.IsFacebookRewardGiven)
			return;
		
		AddGems (Singleton<cEconomyReader>.Instance.FacebookLoginReward);
		Singleton<cMasterPrefs>.Instance.IsFacebookRewardGiven = true;
		Singleton<cRoomSelection>.Instance.SetFacebookData ();
		
		//Show Reward ..
		
		Singleton<cMainHud>.Instance.ShowReward (Singleton<cEconomyReader>.Instance.FacebookLoginReward, false, "REWARD");
		Singleton<cMainHud>.Instance.AddGemsAnimation (Singleton<cEconomyReader>.Instance.FacebookLoginReward, 1, 1);
	}

	public void AddCoins (int coins)
	{
		// Like every mutator in this class, this writes the new total through to cMasterPrefs
		// straight away.
		player.TotalCoins += coins;
		Singleton<cMasterPrefs>.Instance.TotalCoins = player.TotalCoins;
	}

	public void DeductCoins (int coins)
	{
		// There is no floor here, unlike DeductTrophois.
		player.TotalCoins -= coins;
		Singleton<cMasterPrefs>.Instance.TotalCoins = player.TotalCoins;
	}

	public void AddGems (int gems)
	{
		player.TotalGems += gems;
		Singleton<cMasterPrefs>.Instance.TotalGems = player.TotalGems;
	}

	public void DeductGems (int gems)
	{
		player.TotalGems -= gems;
		Singleton<cMasterPrefs>.Instance.TotalGems = player.TotalGems;
	}

	public void AddXP (int xp)
	{
		player.XP += xp;
		Singleton<cMasterPrefs>.Instance.PlayerXP = player.XP;
	}

	public void AddTrophies (int trophies)
	{
		player.Trophies += trophies;
		Singleton<cMasterPrefs>.Instance.Trophies = player.Trophies;
		
	}

	public void DeductTrophois (int trophies)
	{
		player.Trophies -= trophies;
		// The trophy count is clamped at 0. For example, 30 trophies minus 50 gives -20, which is
		// stored as 0.
		if (player.Trophies < 0) {
			player.Trophies = 0;		
		}
		Singleton<cMasterPrefs>.Instance.Trophies = player.Trophies;
	}
	
	
	public void AddWinningCoins (int coins)
	{
		player.TotalWinningCoins += coins;
		Singleton<cMasterPrefs>.Instance.TotalWinningCoins = player.TotalWinningCoins;
	}

	public void IncrementGamesWon ()
	{
		player.GamesWon ++;
		Singleton<cMasterPrefs>.Instance.GamesWon = player.GamesWon;
	}

	public void IncrementGamesLost ()
	{
		player.GamesLost ++;
		Singleton<cMasterPrefs>.Instance.GamesLost = player.GamesLost;
	}

	public void IncrementChampionshipsWon ()
	{
		player.ChampionshipsWon ++;
		Singleton<cMasterPrefs>.Instance.ChampionshipsWon = player.ChampionshipsWon;
	}

	public void IncrementTournamentsWon ()
	{
		player.TournamentsWon ++;
		Singleton<cMasterPrefs>.Instance.TournamentWon = player.TournamentsWon;
	}

	public void SetWinningStreak (int winningStreak)
	{
		player.WinningStreaks = winningStreak;
		Singleton<cMasterPrefs>.Instance.WinningStreaks = player.WinningStreaks;
	}

	public void LevelUp ()
	{
		player.Level ++;
		Singleton<cMasterPrefs>.Instance.PlayerLevel = player.Level;
	}

	//Other Methods ..

	public void BetCoins (int coins)
	{
		// The coins leave the balance as soon as the bet is placed. They return only through one
		// of the payout methods.
		DeductCoins(coins);
		betCoins = coins;	
	}

	public void BetAllcoins (){
		// The stake is read before the deduction, so the whole balance is staked and TotalCoins
		// ends at 0.
		betCoins = player.TotalCoins;
		DeductCoins(betCoins);	
	}
	
	public int GetBetPrize ()
	{
		return betCoins * 2;	
	}

	public void AddDoubleBetCoins (bool isCheckMate, int bonusPercenatge)
	{
		// Trace: a stake of 100 in a room whose EntryFee is -1, outside the tutorial, becomes 600.
		// That 600 is recorded as winning coins and then doubled to 1200. A checkmate bonus is
		// added if isCheckMate, and the result is credited. In any other room the same stake
		// records 100 and credits 200 plus any bonus. The bonusPercenatge argument is not read.
		if(Singleton<cRoomSelection>.Instance.GetSelectedRoom().EntryFee == -1 && !Singleton<cTutorial>.Instance.isTutorialMode){
			betCoins+=500;
		}
		AddWinningCoins (betCoins);
		betCoins = GetBetPrize ();
		
		if (isCheckMate && !Singleton<cTutorial>.Instance.isTutorialMode) {
			betCoins += Singleton<cChessSet>.Instance.GetCheckMateBonus ();		
		}
		
		AddCoins (betCoins);
		betCoins = 0;
	}

	public void AddBetCoins ()
	{
		// The stake is returned unchanged, with no doubling, and then cleared.
		AddCoins (betCoins);
		betCoins = 0;	
	}

	public int GetXP ()
	{
		return player.XP;
	}
	
	public int GetCoins ()
	{
		return player.TotalCoins;
	}

	public int GetGems ()
	{
		return player.TotalGems;
	}
	
	public int GetLevel ()
	{
		return player.Level;
	}

	public int GetPlayerTrophies ()
	{
		return player.Trophies;
	}
	
	public void SetChessSet ()
	{
		// This reloads only the chess set choice from prefs, after it has been changed elsewhere.
		player.ChessSetID = Singleton<cMasterPrefs>.Instance.CurrentChessSetID;
	}

	public void Close ()
	{
		playerView.PlayExitAnimation();
	}
}
