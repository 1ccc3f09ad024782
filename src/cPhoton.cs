using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/**
 * <summary>
 * Class handles the PhotonNetwork interaction events and fecilitates to
 * create new room or join existing room and creates new lobby if no free
 * running lobby available.
 * </summary>
 */

public class cPhoton : Photon.PunBehaviour {

	public kPhoton.PLAYER_STATE playerState ;

	private mPhotonRoom photonRoom ;
	private cNetwork network ;


	/**
	 * Open client connection
	 */
	public void CreateConnection() {		
		network = Singleton<cNetwork>.Instance;
		// PUN only matches clients that use the same version string, so changing VERSION splits
		// players into separate pools.
		PhotonNetwork.ConnectUsingSettings(kPhoton.VERSION);
	}


	/**
	 * On successfull connection update the local player state.
	 */
	public override void OnConnectedToMaster() {
		
		base.OnConnectedToMaster() ;

		PlayerStateChanged(kPhoton.PLAYER_STATE.ConnectedToMaster);
	}


	/**
	 * Join the new or existing lobby.
	 */
	public void JoinLobby() {
		PhotonNetwork.JoinLobby();
	}


	/**
	 * When joined the lobby successfully update the local player state.
	 */
	public override void OnJoinedLobby() {
		base.OnJoinedLobby() ;
		PlayerStateChanged(kPhoton.PLAYER_STATE.JoinedLobby);
	}


	public void CreateOrJoinRoom(mPhotonRoom photonRoom) {

		this.photonRoom = photonRoom ;

		// Setting the custom properties
		Hashtable expectedCustomRoomProperties = new Hashtable() {
			{kPhoton.KEY_LEVEL, photonRoom.RoomId}
		};

		// Finds only rooms whose Level equals RoomId and that have at most two players. If none is
		// found, OnPhotonRandomJoinFailed creates one.
		PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, kPhoton.MAX_PLAYERS) ;
	}


	/**
	 * If no rooms available to join the custom properties, call create room with
	 * custom properties (eg.board id).
	 */
	void OnPhotonRandomJoinFailed() {
		// PUN calls this by its name, so the name must stay as it is.
		Debug.Log("No Room Available to join. Now creating new room");
		CreateRoom();
	}


	/**
	 * Create a room and set the custom room property (eg. Board id)
	 */
	public void CreateRoom() {

		RoomOptions roomOptions = new RoomOptions();

		// Time in milliseconds after which the client is disconnected when the server does not respond
		PhotonNetwork.networkingPeer.DisconnectTimeout = 5 * 1000;

		// Room properties visible in the lobby
		roomOptions.CustomRoomPropertiesForLobby = new string[] {kPhoton.KEY_LEVEL} ; 
		// Level must also be in CustomRoomPropertiesForLobby, otherwise the JoinRandomRoom filter
		// cannot match it.
		roomOptions.CustomRoomProperties = new Hashtable { { kPhoton.KEY_LEVEL, photonRoom.RoomId } };

		roomOptions.IsOpen = true;
		// A dropped player stays in the room as inactive for this long and can rejoin.
		// CheckForOpponent leaves rooms whose other player is inactive.
		roomOptions.PlayerTtl = kPhoton.PLAYER_TTL ;
		roomOptions.MaxPlayers = kPhoton.MAX_PLAYERS;
		roomOptions.EmptyRoomTtl = kPhoton.EMPTY_ROOM_TTL ;

		// With a null name the server picks one; OnJoinedRoom records it for ReJoinRoom.
		PhotonNetwork.CreateRoom(null, roomOptions, null);
	}

	/**
	 * When successfully joined the rooom set the room join status and
	 * check for the opponent is exist in the room.
	 */
	public override void OnJoinedRoom() {

		photonRoom.RoomName = PhotonNetwork.room.name ;
		PlayerStateChanged(kPhoton.PLAYER_STATE.JoinedRoom);
		
		network.networkRef.photonPlayerRef.CheckForOpponent() ;
	}


	public void PlayerStateChanged(kPhoton.PLAYER_STATE playerState) {
		this.playerState = playerState ;
		network.PlayerStateChanged(playerState) ;
	}


	public bool ReconnectAndRejoinRoom() {
		return PhotonNetwork.ReconnectAndRejoin() ;
	}


	public bool ReJoinRoom() {
		// Returns false when no room has been joined yet, so the caller can fall back to another
		// way in.
		if(photonRoom != null && photonRoom.RoomName != string.Empty) {
			return PhotonNetwork.ReJoinRoom(photonRoom.RoomName) ;
		} 

		return false ;
	}


	/**
	 * Leaves the current room.
	 */
	public void LeaveRoom() {		
		PhotonNetwork.LeaveRoom();
	}


	public override void OnLeftRoom() {
		
		PlayerStateChanged(kPhoton.PLAYER_STATE.LeftRoom) ;
	}


	public bool Reconnect() {
		return PhotonNetwork.Reconnect() ;
	}


	public void Disconnect() {
		PhotonNetwork.Disconnect() ;
	}


	public override void OnDisconnectedFromPhoton () {

		base.OnDisconnectedFromPhoton () ;

		PlayerStateChanged(kPhoton.PLAYER_STATE.Disconnected);
	}
}
