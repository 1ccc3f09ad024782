using UnityEngine;

/**
 * <summary>
 * This class represents the data stored for each game 
 * room creates on the photon sever.
 * </summary>
 */
public class mPhotonRoom
{

 	private int _roomId ;
 	/// <summary>
 	/// Set in OnJoinedRoom; cPhoton.ReJoinRoom uses it to return to the same room after a drop.
 	/// </summary>
 	private string _roomName ;

	private PhotonPlayer _player ;
	private PhotonPlayer _opponent ;


	public int RoomId {
		set { _roomId = value ; }
		get { return _roomId ; }
	}


	public string RoomName {
		set { _roomName = value ; }
		get { return _roomName ; }
	}


	public PhotonPlayer Player { 
		set { _player = value ; }
		get { return _player ; }
	}

	
	public PhotonPlayer Opponent { 
		set { _opponent = value ; }
		get { return _opponent ; }
	}
}
