/*
 * Card button handler that sends its card's room id to cRoomSelection.
 */
using UnityEngine;

public class eRoomInfo : MonoBehaviour {
	
	private int roomId ;

	void Start ()
	{		
		roomId = gameObject.GetComponent<rRoomInfo>().roomId;
	}
	
	public void RoomSelected()
	{			
		Singleton<cRoomSelection>.Instance.RoomSelected(roomId);
	}
}
