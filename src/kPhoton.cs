using UnityEngine;

/**
 * <summary>
 * Photon Master class contains all the enums and the constants used by the Network classes 
 * for photon multiplayer network.
 * </summary>
 */
public class kPhoton {

	/**
	 * Returns the version of the Game build on photon server
	 */
	public const string VERSION = "1.0" ;

	/**
	 * Returns the constant that shows the maxmim player allowed to play one match
	 */
	public const int MAX_PLAYERS = 2 ;   

	/**
	 * Returns the ID used for the Photon server properties  
	 */ 
  	public const string KEY_LEVEL = "Level" ;

	/**
	 * Returns the constant value that represents the time taken to timeout the opponent player if connection is lost!
	 */
	public const int PLAYER_TTL = 30000 ;  // 30 seconds

	/**
	 * Returns the constant value in millseconds, represents time after which a room expires.
	 */
	public const int EMPTY_ROOM_TTL = 30000 ;

	/**
	 * Returns the constant value in seconds, reprisents how frequent the local player retries in joining a room/lobby. 
	 */
	public const int RETRY_TIME = 1 ;

	/**
	 * Returns the time in seconds, reprisents how long the local player waits until he asume the opponent is offline.
	 */
	public const int OPPONENT_OFFLINE_TIME = 2 ;

	/**
	 * Returns the time in seconds, reprisents the time gap between the player move repeats incase if the player do not receive a ACKS.
	 */
	public const int MOVE_REPEAT_DELAY = 2 ;

	/**
	 * Returns an URL of the Google to check whether is connection.
	 */
	public const string GOOGLE_URL = "https://google.com" ;

	/**
	 * Returns time in seconds to ping google too check internet availability.
	 */
	public const int GOOGLE_PING_DELAY = 5 ;


	/**
	 * Returns the maximum waiting time in seconds for the opponent to join a room. If the 
	 * opponent fails to join within this time thwart match us made with any inactive player 
	 * or offline match is created.
	 */
	public const int OPPONENT_WAIT_TIME = 6;


	/**
	 * Returns the time for both players to reconnect
	 */
	public const int PHOTON_DISCONNECT_TIME = 4 ;


	/**
	 * Returns the Key (ID) to save or update the tropies of the player.
	 * Key byte[0..255]
	 */
    public const string KEY_TROPIES = "Tropies" ;

	/**
	 * Returns the Key (ID) to save or update the games won by the player.
	 * Key byte[0..255]
	 */
	public const string KEY_GAMES_WON = "GamesWon" ;


	/**
	 * Returns the Key (ID) to save or update the games lost by the player.
	 * Key byte[0..255]
	 */
	public const string KEY_GAMES_LOST = "GamesLost" ;

	/**
	 * Returns the Key (ID) to save or update the picture path of the player.
	 * Key byte[0..255]
	 */
	public const string KEY_PICTURE_URL = "PictureURL" ;

	/**
	 * Returns the Key (ID) to save or update the Chess set id of the player.
	 * Key byte[0..255]
	 */
	public const string KEY_CHESS_SET_ID = "ChessSetID" ;

	/**
	 * Returns the Key (ID) to save or update the selective game play mode of the player.
	 * Key byte[0..255]
	 */
	public const string KEY_RANDOM_MODE_GAME_TYPE = "PlayerRandomGameType" ;

	/**
	 * Returns the Key (ID) to save or update the random game pieces of the player.
	 * Key byte[0..255]
	 */
	public const string KEY_PLAYER_RANDOM_PIECES0 = "PlayerRandomPieces0" ;

	/**
	 * Returns the Key (ID) to save or update the random game pieces of the player.
	 * Key byte[0..255]
	 */
	public const string KEY_PLAYER_RANDOM_PIECES1 = "PlayerRandomPieces1" ;

	/**
	 * Returns the Key (ID) to save or update the random game pieces of the player.
	 * Key byte[0..255]
	 */
	public const string KEY_PLAYER_RANDOM_PIECES2 = "PlayerRandomPieces2" ;

	/**
	 * Returns the Key (ID) to save or update the scenario mode game index of the player.
	 * Key byte[0..255]
	 */
	public const string KEY_SCENARIO_MODE_GAME_INDEX = "ScenarioModeGameIndex" ;

	/**
	 * Returns the RPC(Remote Procedure Call) Key to track the Player's move to
	 * opponent player on the network.
	 * Key byte[0..255]
	 */
	public const string RPC_PLAYER_MOVE = "RPCPlayerMove" ;


	/**
	 * Returns the RPC(Remote Procedure Call) Key to acknowledge the player has received
	 * the opponent's move and awiting for the next move.
	 * Key byte[0..255]
	 */
	public const string RPC_PLAYER_MOVE_RECEIVED = "RPCPlayerMoveReceived" ;



	/**
	 * Returns the RPC(Remote Procedure Call) Key to track if both the layers are loaded
	 * into the game room and wait for the match to star.
	 * Key byte[0..255]
	 */
	public const string RPC_PRE_LOAD_STATE = "RPCPreLoadState" ;


	/// <summary>
	/// PUN runs an RPC by method name, so each RPC string here must equal the name of a [PunRPC]
	/// method on a component of the PhotonView that sends it.
	/// </summary>
	public const string RPC_OPPONENT_INFO = "RPCOpponentInfo";


	/// <summary>
	/// Matches the cPhotonPlayer.RPCReceiveOpponentSelectedPiece method name exactly; renaming
	/// either side without the other stops delivery.
	/// </summary>
	public const string RPC_OPPONENT_SELECTED_PIECE = "RPCReceiveOpponentSelectedPiece";

	public const string RPC_OPPONENT_CHAT_MESSAGE = "RPCReceiveOpponentChatMessage";


	/**
	 * Returns Enum for the opponent state.
	 */
	public enum OPPONENT_STATE {        
  		/// <summary>
  		/// Initial state, also restored by ResetPlayerState. The connectivity loop runs the Google
  		/// check only from Connected, so no offline check happens in this state.
  		/// </summary>
  		None,    

		/**
		 * Remains as Connected as count till OPPONENT_OFFLINE_TIME.
		 * Once the count reaches OPPONENT_OFFLINE_TIME then it 
		 * will change to OFFLINE.
		 */
		Connected,


		/**
		 * Opponent connection lost and the local player started receiving state change from Google ping.
		 */
		Offline,         

		/**
		 * Photon call backs OnPhotonPlayerDisconnected to this state.
		 */
		Disconnected   
    };


	/**
	 * Returns Enum for the local player state.
	 */
    public enum PLAYER_STATE {       
  
		/// <summary>
		/// Field default before CreateConnection succeeds.
		/// </summary>
		None, 
		/// <summary>
		/// Set by OnConnectedToMaster.
		/// </summary>
		ConnectedToMaster, 

		/// <summary>
		/// Set by OnJoinedLobby.
		/// </summary>
		JoinedLobby,  
  
		/// <summary>
		/// Set by OnJoinedRoom, and restored whenever an opponent acknowledgement arrives in
		/// another state. The connectivity loop sends heartbeats only in this state.
		/// </summary>
		JoinedRoom, 
		/// <summary>
		/// Set by OnLeftRoom. Like every state except Disconnected, it resets cNetwork's disconnect
		/// counter.
		/// </summary>
		LeftRoom, 
  
		/// <summary>
		/// Set when the Google request fails although the device reports a network, meaning the
		/// local player has lost internet.
		/// </summary>
		Offline,
  
		/**
		 * Local player phton client is DisConnected from photon serve due to loss of internet.
		 * Photon call backs OnDisconnectedFromPhoton to this state.
		 */
		Disconnected        
	};

}
