/*
 * Inspector references for the room-selection screen, read by cRoomSelectionView.
 */
using UnityEngine;
using UnityEngine.UI;

public class rRoomSelection : MonoBehaviour {


	/// <summary>
	/// The view indexes roomList by each roomGameObjects position, so it needs at least as many
	/// entries.
	/// </summary>
	public rRoomInfo[] roomList;
	public GameObject[] roomGameObjects;
	
	public Transform rooms;
	// player data
	public Text playerName;
	public Text rank;
	public Text level;
	public RawImage playerPicture;
	public Slider levelSlider;
		
	public RectTransform panel;
	/// <summary>
	/// The carousel measures card distances against these three markers.
	/// </summary>
	public RectTransform center;
	public RectTransform left;
	public RectTransform right;
	public Transform video;
	
	public GameObject adsNotAvailableObject;
    public GameObject adsAvailableObject;
	public Transform Player;
	
	public Transform bottonElements;
	public Transform market;
	
	public GameObject blocker;
	
	public ScrollRect scrollRect;
	
	public Text rewardText;
	public Text rewardAmountText;
	public GameObject facebookObject;
	
	public Text feedbackText;
	
	public GameObject previousButton;
	public GameObject nextButton;
}
