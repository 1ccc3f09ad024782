/*
 * Sits between game code and the Photon layer. Open must run first, since it finds the rNetwork
 * component through the PhotonView tag and every later send goes through that component. Before
 * matchmaking, CreateOrJoinRoom publishes the local profile and mode data as player properties.
 * Incoming moves, pieces, chat and results are then forwarded to cGame and cHud. The match starts
 * once both the player and the opponent report a loaded board, and a one-second retry loop runs
 * while the local state stays Disconnected.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Events;
using ExitGames.Client.Photon;

/**
 * <summary>
 * Main class to handle all local network opearation.
 * </summary>
 */
public class cNetwork : Singleton<cNetwork> {

	/// <summary>
	/// Set by CreateOrJoinRoom and reused by CreateOrJoinRoomSelectedRoom, so it stays null until
	/// the first join attempt.
	/// </summary>
	public mPhotonRoom photonRoom ;

	public rNetwork networkRef ;

	public UnityEvent opponentStateChangedEvent = new UnityEvent(); 
	public UnityEvent playerStateChangedEvent = new UnityEvent();
	public UnityEvent GameStartEvent = new UnityEvent();

	public kPhoton.OPPONENT_STATE opponentState ;
	public kPhoton.PLAYER_STATE playerState ;

	/// <summary>
	/// True between Open and Close; the reconnect loop exits once Close clears it.
	/// </summary>
	private bool isConnectionOpen ;

	/// <summary>
	/// Counts CheckDisconnectTimeOut calls and is reset to zero by any player state other than
	/// Disconnected.
	/// </summary>
	private int disconnectTime ;

	private bool checkingInternet ;

	/// <summary>
	/// A value of -1 means no match. CheckGameToStart sets it to 0, and after that it holds the
	/// latest move count sent or applied, which both the duplicate filter and the acknowledgement
	/// heartbeat read.
	/// </summary>
	public int moveCount = -1 ;

	public bool opponentGameLoaded ;
	public bool playerGameLoaded ;

	public bool gameStarted ;

	/// <summary>
	/// Kept so ReconnectGame can stop a running loop before it starts another, leaving at most one.
	/// </summary>
	private Coroutine reconnectCoroutine ;

	/// <summary>
	/// PhotonNetwork.time in seconds at the last pause, which NetworkTimeOnGameResume subtracts.
	/// </summary>
	private double timeOnPause ;
	public int timePassedInBackground ;

	public void Open() {

		isConnectionOpen = true ;

		networkRef = GameObject.FindGameObjectWithTag("PhotonView").GetComponent<rNetwork>() ;
		networkRef.photonRef.CreateConnection();
		networkRef.photonPlayerRef.Open() ;	
	}


	public bool IsInternetAvailable() {
		return Application.internetReachability != NetworkReachability.NotReachable ;
	}

	public void CreateOrJoinRoom(int roomId) {

		PhotonNetwork.playerName = Singleton<cMasterPrefs>.Instance.PlayerName ;

		mPlayer player = Singleton<cPlayer>.Instance.player;

		// Random mode adds three piece strings and the game type, Scenario mode adds the game
		// index, and any other mode adds neither.
		ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
		customProperties[kPhoton.KEY_LEVEL] = player.Level;
		customProperties[kPhoton.KEY_GAMES_WON] = player.GamesWon;
		customProperties[kPhoton.KEY_GAMES_LOST] = player.GamesLost;
		customProperties[kPhoton.KEY_PICTURE_URL] = player.PictureURL;
		customProperties[kPhoton.KEY_TROPIES] = player.Trophies;
		customProperties[kPhoton.KEY_CHESS_SET_ID] = player.ChessSetID;

		// If Random mode is selected send pieces data to opponent
		mRoom selectedRoom = Singleton<cRoomSelection>.Instance.GetSelectedRoom() ;
		if(selectedRoom.GamePlayModeType == GameModeType.Random) {

			customProperties[kPhoton.KEY_PLAYER_RANDOM_PIECES0] = Singleton<cGame>.Instance.GetPlayerRandomGameString(0);
			customProperties[kPhoton.KEY_PLAYER_RANDOM_PIECES1] = Singleton<cGame>.Instance.GetPlayerRandomGameString(1);
			customProperties[kPhoton.KEY_PLAYER_RANDOM_PIECES2] = Singleton<cGame>.Instance.GetPlayerRandomGameString(2);
			customProperties[kPhoton.KEY_RANDOM_MODE_GAME_TYPE] = Singleton<cGame>.Instance.GetRandomGameType().ToString();
		
		} else if(selectedRoom.GamePlayModeType == GameModeType.Scenario) {

			// If Scenario mode is selected send the player game index
			customProperties[kPhoton.KEY_SCENARIO_MODE_GAME_INDEX] = Singleton<cGame>.Instance.GetSceanrioModeGameIndex();
		} 

		PhotonNetwork.player.SetCustomProperties(customProperties, null, false );

		// A new room record is made for each call; cPhoton keeps it and fills in RoomName once
		// joined, which RejoinRoom depends on.
		photonRoom = new mPhotonRoom() ;
		photonRoom.RoomId = roomId ;
		photonRoom.Player = PhotonNetwork.player ;

		networkRef.photonRef.CreateOrJoinRoom(photonRoom);
	}


	public void CreateOrJoinRoomSelectedRoom() {

		networkRef.photonRef.CreateOrJoinRoom(photonRoom);
	}


	public void RejoinRoom() {
		networkRef.photonRef.ReJoinRoom() ;
	}


	public void MatchFound(bool isOfflineMode) {

		Singleton<cGame>.Instance.MatchFound(PhotonNetwork.isMasterClient, isOfflineMode);
	}


	public void PlayerGameLoaded() {

		playerGameLoaded = true ;
		CheckGameToStart() ;
	}


	public void OpponentGameLoaded() {

		opponentGameLoaded = true ;
		CheckGameToStart() ;
	}


	public void CheckGameToStart() {

		// The gameStarted check makes this fire once per match, so a repeated OpponentGameLoaded
		// from the heartbeat does not invoke GameStartEvent again.
		if(!gameStarted && playerGameLoaded && opponentGameLoaded) {
			gameStarted = true ;
			moveCount = 0 ;
			GameStartEvent.Invoke();
		}
	}

	/**
	 * Sends the local player's latest move to the remote opponent player.
	 */
	public void SendPlayerMove(mPlayerMove playerMove) {

		// Recording the sent count here means a copy of an opponent move whose count is not above
		// it is dropped by ReceiveOpponentMove.
		moveCount = playerMove.MoveCount ;
		networkRef.photonPlayerRef.PlayerMove(playerMove) ;
	}


	public void ReceiveOpponentMove(mPlayerMove opponentMove) {

		// Moves are resent until acknowledged, so copies arrive. With moveCount 4, an incoming 5
		// is applied, and 4 and 3 are dropped (an undo's copy too, or it would revert again).
		if(opponentMove.MoveCount > moveCount) {

			moveCount = opponentMove.MoveCount ;
			Singleton<cGame>.Instance.ReceiveOpponentMove(opponentMove) ;
		}
	}


	public void SendPlayerSelectedPiece(int pieceIndex) {
		networkRef.photonPlayerRef.SendPlayerSelectedPiece(pieceIndex) ;
	}


	public void ReceiveOpponentSelectedPiece(int pieceIndex) {
		Singleton<cGame>.Instance.ReceiveOpponentSelectedPiece(pieceIndex) ;
	}


	public void SendPlayerChatMessage(string chatMessage) {
		networkRef.photonPlayerRef.SendPlayerChatMessage(chatMessage) ;
	}

	
	public void ReceieveOpponentChatMessage(string chatMessage) {
		Singleton<cGame>.Instance.ReceiveOpponentChatMessage(chatMessage) ;
	}

	public void MatchResult(int matchResult, int matchResultType) {
		Singleton<cGame>.Instance.OpponentMatchResult(matchResult, matchResultType) ;
	}


	public void SyncOpponentGameTime(int opponentGameTime) {
		Singleton<cHud>.Instance.SyncOpponentGameTime(opponentGameTime) ;
	}


	public void OpponentStateChanged(kPhoton.OPPONENT_STATE opponentState) {
		this.opponentState = opponentState ;
		opponentStateChangedEvent.Invoke();
	}


	public void PlayerStateChanged(kPhoton.PLAYER_STATE playerState) {

		this.playerState = playerState ;

		// A Disconnected state restarts the reconnect loop, and any other state clears the timeout
		// counter.
		if(playerState == kPhoton.PLAYER_STATE.Disconnected) {
			ReconnectGame() ;
		} else {
			disconnectTime = 0 ;
		}

		playerStateChangedEvent.Invoke();
	}

	/**
	 * Returns the result of the match for the local player.
	 */
	public int GetMatchResult() {
		return (int) Singleton<cGame>.Instance.matchResult ;
	}


	/**
	 * Returns the match result type for the local player.
	 */
	public int GetMatchResultType() {
		return (int) Singleton<cGame>.Instance.matchResultType ;
	}


	public int GetPlayerGameTime() {
		return (int) Singleton<cHud>.Instance.GetPlayerGameTime() ;
	}


	public void LeaveGame() {

		networkRef.photonRef.LeaveRoom() ;
		ResetPhotonPlayer();
	}


	public void ReconnectGame() {

		if(reconnectCoroutine != null)
			StopCoroutine(reconnectCoroutine) ;

		reconnectCoroutine = StartCoroutine(ReconnectGameCoroutine()) ;
	}


	public IEnumerator ReconnectGameCoroutine() {
		

		// With internet reachable it first tries ReconnectAndRejoin and falls back to a plain
		// Reconnect when that returns false; without internet it only waits for the next second.
		while(playerState == kPhoton.PLAYER_STATE.Disconnected && isConnectionOpen) {

			if(IsInternetAvailable() && !networkRef.photonRef.ReconnectAndRejoinRoom()) {
				networkRef.photonRef.Reconnect() ;
			}

			yield return new WaitForSeconds(1);
		}
	}

	public void ResetPhotonPlayer() {

		// Restores the pre-match values so the next match starts from -1 and CheckGameToStart can
		// fire again.
		moveCount = -1 ;

		opponentGameLoaded = false ;

		playerGameLoaded = false ;

		gameStarted = false ;

		networkRef.photonPlayerRef.ResetPlayerState() ;
	}
	

	public void RoomJoinedAndWaitingForOpponent() {
		Singleton<cGame>.Instance.RoomJoinedAndWaitingForOpponent() ;
	}


	public bool IsMaterClient() {
		return PhotonNetwork.isMasterClient ;
	}


	public void CheckDisconnectTimeOut() {

		// Disconnect runs only when the count reaches exactly PHOTON_DISCONNECT_TIME, on the 4th
		// call; later calls do nothing until PlayerStateChanged resets the count.
		disconnectTime++ ;

		if(disconnectTime == kPhoton.PHOTON_DISCONNECT_TIME) {
			Disconnect() ;
		}
	}


	public void PingGoogleToCheckInternet() {

		if(checkingInternet) {
			StartCoroutine(PingGoogleToCheckInternetCoroutine());
		}
	}


	IEnumerator PingGoogleToCheckInternetCoroutine() {

		WWW www = new WWW(kPhoton.GOOGLE_URL);
		yield return www;

		checkingInternet = false ;

		// Only a failed request marks the game Offline, while checkingInternet is cleared either
		// way.
		if(www.error != null) {
			Singleton<cGame>.Instance.GamePlayerStateChanged(GameConnectionState.Offline);
		}
	}


	public void Disconnect() {

		networkRef.photonRef.Disconnect() ;
	}


	public void NetworkTimeOnGamePause() {
		timeOnPause = PhotonNetwork.time ;
	}


	public void NetworkTimeOnGameResume() {

		// Elapsed network seconds are truncated to an int, so pausing at 100.2 and resuming at
		// 107.9 gives 7.
		timePassedInBackground = (int) (PhotonNetwork.time - timeOnPause) ;
	}


	public void Close() {

		// Cleared first so the reconnect loop stops at its next check instead of reconnecting
		// after the disconnect below.
		isConnectionOpen = false ;

		// Leaving the room also resets match state through ResetPhotonPlayer before the
		// disconnect.
		if(PhotonNetwork.inRoom) {
			LeaveGame() ;
		}
	
		Disconnect() ;
	}
}
