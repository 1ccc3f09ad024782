/*
 * Inspector references for one room card; cRoomSelectionView.LoadRoomsData fills them and sets
 * roomId, which eRoomInfo then reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class rRoomInfo : MonoBehaviour {
		
 public int roomId;
 public Text prize;
 public Text entryFees;
 public Text entryFeesLabel;
 public Button roomButton;
 public GameObject disabledHints;
 public GameObject enabledHints;
 public GameObject disabledUndo;
 public GameObject enabledUndo;
 public Text modeText;
 public Text modeTypeText;
 public GameObject locked;
 public Text levelUnlock;
}
