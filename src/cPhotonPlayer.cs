using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/**
 * <summary>
 * Class handles local player related events in a multiplayer match such as 
 * player move, player ping to check opponent connection and check for the 
 * opponent in the room.
 * </summary>
 */
public class cPhotonPlayer : MonoBehaviour {

	/// <summary>
	/// Static, so every instance sends through the last PhotonView assigned in Open.
	/// </summary>
	private static PhotonView photonViewRef;

	// Check ping of the remote opponent
	private float opponentPingDelay ;

	private mPlayerMove playerMove, opponentMove;
	private Queue<mPlayerMove> playerMoveQueue ;

	private bool isMatchStarted ;

	private cNetwork network ;
	private cPhoton photonRef ;

	private kPhoton.OPPONENT_STATE opponentState = kPhoton.OPPONENT_STATE.None ;

	private int googlePingTime ;

	private Coroutine playerConnectivityPingCoroutine ;
	private Coroutine playerMoveCoroutine ;
	private Coroutine playerInfoCoroutine ;
	private Coroutine waitForOpponentCoroutine ;
	private Coroutine pingGooleCoroutine ;

	private bool isSyncOpponentTime ;

	public void Open() {

		network = Singleton<cNetwork>.Instance;
		photonViewRef = network.networkRef.photonViewRef ;
		photonRef = network.networkRef.photonRef ;

		playerMoveQueue = new Queue<mPlayerMove>() ;

		opponentMove = new mPlayerMove() ;
	}


	public void MatchFound(bool isOfflineMode) {

		if(waitForOpponentCoroutine != null) {
			StopCoroutine(waitForOpponentCoroutine) ;
			waitForOpponentCoroutine = null ;
		}

	 	// Closed even for an offline match, so no one joins a room whose owner is already playing
	 	// alone.
	 	PhotonNetwork.room.open = false ;

		isMatchStarted = true ;

		// If an opponent is present, the match is online whatever the argument says.
		if(PhotonNetwork.room.playerCount > 1) {

			network.photonRoom.Opponent = GetOpponent() ;

			if(playerConnectivityPingCoroutine == null) {
				playerConnectivityPingCoroutine = StartCoroutine(PlayerConnectivityPingCoroutine());
			}

			isOfflineMode = false ;
		} 

		Singleton<cNetwork>.Instance.MatchFound(isOfflineMode) ;
	}


	/**
	 * When the local player captures a opponent piece or moves pawn player's 
	 * move will be appended the move queue. Untill the move has received by 
	 * the opponent the move will repeated after a fixed time interval. 
	 */
	public void PlayerMove(mPlayerMove playerMove) {

		playerMoveQueue.Enqueue(playerMove) ;

		// Incase if the player receive duplicate move acks when then next move of the player 
		// is on the QUEUE..
		if(playerMoveQueue.Count <= 1) {
			playerMoveCoroutine = StartCoroutine(PlayerMoveCoroutine());
		}
	}


	/**
	 * PreStart coroutine sends the local player move once in 2 seconds untill 
	 * the move is not recieved.
	 */
	private IEnumerator PlayerMoveCoroutine() {

		// The move is peeked, not dequeued; only a matching acknowledgement removes it.
		playerMove = playerMoveQueue.Peek() ;

		while(true) {

			if(network.IsInternetAvailable()) {

				// Resent every MOVE_REPEAT_DELAY seconds until acknowledged; the receiver drops
				// the copies by MoveCount.
				photonViewRef.RPC(kPhoton.RPC_PLAYER_MOVE, PhotonTargets.Others, PhotonNetwork.player.ID, 
					playerMove.From, playerMove.To, playerMove.From2, playerMove.To2, playerMove.MoveCount, 
					playerMove.MoveType, playerMove.TimeLeft) ;
			}

			yield return new WaitForSeconds(kPhoton.MOVE_REPEAT_DELAY) ;
		}
	}


	[PunRPC]
	private void RPCPlayerMove(int playerID, int from, int to,  int from2, int to2, int moveCount, int moveType, int timeLeft) {

		// Sender ID check ignores any call that comes from this client.
		if(playerID != PhotonNetwork.player.ID) {

			opponentMove = new mPlayerMove() ;
	        opponentMove.From = from ;
	        opponentMove.To = to ;
	        opponentMove.From2 = from2 ;
	        opponentMove.To2 = to2 ;
	        opponentMove.MoveCount = moveCount ;
	        opponentMove.MoveType = moveType ;
	        opponentMove.TimeLeft = timeLeft ;

			Singleton<cNetwork>.Instance.ReceiveOpponentMove(opponentMove) ;
		}
	}


	[PunRPC]
	private void RPCPlayerMoveReceived(int playerId, int opponentMoveCount, int opponentGameTime, int matchResult, int matchResultType) {
		
		if(playerId != PhotonNetwork.player.ID) {

			// The acknowledgement carries the opponent's last count, which is past ours once it has
			// answered. With a queue of [5, 6], an ack of 5 or more removes 5 and starts resending
			// 6, while an ack of 4 changes nothing.
			if(playerMoveQueue != null && playerMoveQueue.Count > 0 && playerMoveQueue.Peek().MoveCount <= opponentMoveCount) {
				Debug.Log("Latest move RECEIEVED") ;
				StopCoroutine(playerMoveCoroutine) ;
				playerMoveQueue.Dequeue() ;

				if(playerMoveQueue.Count >= 1) {
					playerMoveCoroutine = StartCoroutine(PlayerMoveCoroutine());
				}

			}

			// Every acknowledgement also works as a heartbeat: it marks the opponent connected,
			// restores JoinedRoom, marks the opponent loaded and resets the silence timer.
			if(opponentState != kPhoton.OPPONENT_STATE.Connected) {
				OpponentStateChanged(kPhoton.OPPONENT_STATE.Connected) ;
			}

			// Set by CheckForOpponent when a player returns mid-match, so the clock is synced once
			// from the next acknowledgement.
			if(isSyncOpponentTime) {
				isSyncOpponentTime = false ;
				network.SyncOpponentGameTime(opponentGameTime) ;
			}

			if(photonRef.playerState != kPhoton.PLAYER_STATE.JoinedRoom) {
				photonRef.PlayerStateChanged(kPhoton.PLAYER_STATE.JoinedRoom) ;
			}

			if(!network.opponentGameLoaded) {
				network.OpponentGameLoaded() ;
			}

			network.MatchResult(matchResult, matchResultType) ;

			opponentPingDelay = 0f ;
		}
	}

	public void SendPlayerSelectedPiece(int pieceIndex) {
		photonViewRef.RPC(kPhoton.RPC_OPPONENT_SELECTED_PIECE, PhotonTargets.Others, PhotonNetwork.player.ID, pieceIndex) ;
	}


	[PunRPC]
	public void RPCReceiveOpponentSelectedPiece(int playerId, int pieceIndex) {
		
		if(playerId != PhotonNetwork.player.ID) {
			network.ReceiveOpponentSelectedPiece(pieceIndex) ;
		}
	}


	public void SendPlayerChatMessage(string chatMessage) {
		photonViewRef.RPC(kPhoton.RPC_OPPONENT_CHAT_MESSAGE, PhotonTargets.Others, PhotonNetwork.player.ID, chatMessage) ;
	}


	[PunRPC]
	public void RPCReceiveOpponentChatMessage(int playerId, string chatMessage) {
		
		if(playerId != PhotonNetwork.player.ID) {
			network.ReceieveOpponentChatMessage(chatMessage) ;
		}
	}


	public IEnumerator PlayerConnectivityPingCoroutine() {

		while(true) {

			// Every 0.5 s: add to the silence time and send a heartbeat. After the game starts the
			// heartbeat is the acknowledgement; before that it is the load state.
			yield return new WaitForSeconds(0.5f);

			if(opponentState != kPhoton.OPPONENT_STATE.Disconnected) {

				opponentPingDelay += 0.5f ;

				// Four ticks without a heartbeat reach 2.0 s and start the check. Ticks continue
				// while the opponent stays Connected, but only one request runs at a time.
				if(opponentPingDelay >= kPhoton.OPPONENT_OFFLINE_TIME && opponentState == kPhoton.OPPONENT_STATE.Connected) {
					PingGoogleToCheckInternet() ;
				}
			} 

			if(network.playerState == kPhoton.PLAYER_STATE.JoinedRoom) {

				if(network.gameStarted) {

					photonViewRef.RPC(kPhoton.RPC_PLAYER_MOVE_RECEIVED, PhotonTargets.Others, PhotonNetwork.player.ID,
						network.moveCount, network.GetPlayerGameTime(), network.GetMatchResult(), network.GetMatchResultType()) ;
				} else {
					// to check if both the players loaded the board
					photonViewRef.RPC(kPhoton.RPC_PRE_LOAD_STATE, PhotonTargets.Others, PhotonNetwork.player.ID, network.playerGameLoaded ? 1 : 0);
				}
			}
		}
	}


	[PunRPC]
	public void RPCPreLoadState(int playerId, int opponentGameLoaded) {
		
		if(playerId != PhotonNetwork.player.ID) {
			
			opponentPingDelay = 0f ;

			if(opponentGameLoaded == 1) {
				network.OpponentGameLoaded() ;
			}
		}
	}


	private void PingGoogleToCheckInternet() {

		if(network.IsInternetAvailable()) {

			googlePingTime++ ;

			if(pingGooleCoroutine == null) {
				googlePingTime = 0 ;
				pingGooleCoroutine = StartCoroutine(PingGoogleToCheckInternetCoroutine());
			}
		}
	}


	IEnumerator PingGoogleToCheckInternetCoroutine() {

		WWW www = new WWW(kPhoton.GOOGLE_URL);
		yield return www;

		// A failed request means our own internet is gone. A successful one means the silence is
		// on the opponent's side, and since Offline is no longer Connected the checks stop.
		if(www.error != null) {			
			photonRef.PlayerStateChanged(kPhoton.PLAYER_STATE.Offline) ;
		} else {
			OpponentStateChanged(kPhoton.OPPONENT_STATE.Offline) ;
		}

		StopGoogleCoroutine() ;
	}


	private void StopGoogleCoroutine() {
		
		StopCoroutine(pingGooleCoroutine) ;

		pingGooleCoroutine = null ;
		googlePingTime = 0 ;
	}


	 /**
	  * When the opponent joins the same lobby room.
	  */
	 public void OnPhotonPlayerConnected(PhotonPlayer player) {

		Debug.Log("OnPhotonPlayerConnected :: " + player.name);

		opponentPingDelay = 0f ;

		OpponentStateChanged(kPhoton.OPPONENT_STATE.Connected) ;

		CheckForOpponent() ;
	}


	 public void OnPhotonPlayerDisconnected(PhotonPlayer player) {
		Debug.Log("OnPhotonPlayerDisconnected :: " + player.name);
		
		OpponentStateChanged(kPhoton.OPPONENT_STATE.Disconnected);

		if(playerConnectivityPingCoroutine != null) {
			StopCoroutine(playerConnectivityPingCoroutine) ;
			playerConnectivityPingCoroutine = null ;
		}
	}


	public void CheckForOpponent() {
		
		// A match already running means this is a return after a drop: the timer is reset, the
		// clock is resynced and the heartbeat stopped by the drop starts again.
		if(isMatchStarted) {
			opponentPingDelay = 0f ;
			isSyncOpponentTime = true ;
			if(playerConnectivityPingCoroutine == null) {
				playerConnectivityPingCoroutine = StartCoroutine(PlayerConnectivityPingCoroutine());
			}

		} else if(PhotonNetwork.room.playerCount > 1) {
			
			if(!GetOpponent().isInactive) {
				MatchFound(false) ;
			} else {
				// The room is hidden before leaving so random joins don't place others into a room
				// with an inactive player.
				PhotonNetwork.room.visible = false ;
				photonRef.LeaveRoom() ;
			}

		} else if(waitForOpponentCoroutine == null) {
			
			network.RoomJoinedAndWaitingForOpponent() ;
			waitForOpponentCoroutine = StartCoroutine(WaitForOpponent()) ;
		} 
	}


	public IEnumerator WaitForOpponent() {

		int waitTime = 0 ;

		while(true) {

			// Only seconds spent online, in the room and alone are counted. Since the check is
			// waitTime > 6, the offline match starts on the eighth such check, about seven seconds
			// after the first.
			if(network.IsInternetAvailable() && PhotonNetwork.inRoom && PhotonNetwork.room.playerCount == 1) {

				if(waitTime > kPhoton.OPPONENT_WAIT_TIME) {
					MatchFound(true) ;
					break ;
				} 

                waitTime++;
			} 

			yield return new WaitForSeconds(1) ;
		}
	}


	/// <summary>
	/// Only valid when another player is in the room; callers check playerCount &gt; 1 first.
	/// </summary>
	public PhotonPlayer GetOpponent() {

		return PhotonNetwork.otherPlayers[0] ;
	}


	public void OpponentStateChanged(kPhoton.OPPONENT_STATE opponentState) {
		this.opponentState = opponentState ;
		Singleton<cNetwork>.Instance.OpponentStateChanged(opponentState) ;
	}


	/// <summary>
	/// Returns to pre-match state: empty queue, opponent None, and no move, heartbeat or wait loop
	/// running.
	/// </summary>
	public void ResetPlayerState() {

		isMatchStarted = false ;

		playerMoveQueue = new Queue<mPlayerMove>() ;
		playerMove = new mPlayerMove() ;
		opponentMove = new mPlayerMove() ;

		opponentPingDelay = 0f ;

		OpponentStateChanged(kPhoton.OPPONENT_STATE.None) ;

		if(playerMoveCoroutine != null) {
			StopCoroutine(playerMoveCoroutine) ;
			playerMoveCoroutine = null ;
		}

		if(playerConnectivityPingCoroutine != null) {
			StopCoroutine(playerConnectivityPingCoroutine) ;
			playerConnectivityPingCoroutine = null ;
		}

		if(waitForOpponentCoroutine != null) {
			StopCoroutine(waitForOpponentCoroutine) ;
			waitForOpponentCoroutine = null ;
		}
	}
}
