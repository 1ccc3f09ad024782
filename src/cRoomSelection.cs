/*
 * Controller for the room-selection screen. It creates one cRoomSelectionView on the first Open
 * and reuses it after that. It forwards input and per-frame snapping to that view, and it lets the
 * player into a room only if the chess set has energy and the player has enough coins. Every way
 * out to another menu shown here goes through OpenMenuOnAnimationComplete: it stores a callback,
 * starts the view's exit tween, and ExitAnimationComplete runs Close and then that callback.
 * isSelected blocks a second room tap until the next Open resets it, and isOpen keeps Update and
 * SetAdsObject away from a closed screen.
 */
using UnityEngine;
using DG.Tweening;

public class cRoomSelection : Singleton<cRoomSelection>
{
public delegate void CallBackDelegate();
/// <summary>
/// Created once and kept across visits, while its Open builds a new scene view each time the screen
/// opens.
/// </summary>
private cRoomSelectionView roomSelectionView;

private bool isOpen;

/// <summary>
/// Position in cEconomyReader's RoomList of the room last entered; GetSelectedRoom reads the room
/// back by this index.
/// </summary>
public int selectedRoomId;
private bool isSelected;
/// <summary>
/// Set by OpenMenuOnAnimationComplete and invoked without a null check, so ExitAnimationComplete
/// must only run after that method has stored a callback.
/// </summary>
private CallBackDelegate CallBack;


	public cRoomSelection()
	{	

	}

	public void Open()
	{
		if(roomSelectionView == null)
		{
			roomSelectionView = new cRoomSelectionView();
		}

		roomSelectionView.Open();
		isSelected = false;
		isOpen = true;
	}

	public void SetFacebookData()
	{
		if(roomSelectionView != null)
		{
			roomSelectionView.SetFacebookData();		
		}
	}

	public void Update()
	{
		// Snapping runs only while open, because Close destroys the view's scene object.
		if(isOpen)
		{
			roomSelectionView.SnapScrollItems();

		}
	}
	
	public void RoomSelected(int roomId)
	{
		if(!isSelected)
		{
			// An empty chess set stops entry before any coin check, and the dialog's OK sends the
			// player to the set market.
			if(Singleton<cChessSet>.Instance.GetCurrentChessSet().Energy <= 0)
			{
				Singleton<cCommonDialog>.Instance.Show("Uh oh!","Your chess set needs to be recharged!",DialogButtonType.Ok,RechargeSetOkClicked);
				return;
			}
			int entryFee = Singleton<cEconomyReader>.Instance.RoomList[roomId].EntryFee;
			// An entry fee of -1 marks the stake room that the view labels MINIMUM STAKE, so
			// affordability is checked against a fixed 1000 coins.
			if(entryFee == -1 )
				entryFee = 1000;
			
			if(entryFee <= Singleton<cPlayer>.Instance.player.TotalCoins)
			{
				Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.RoomSelectSfx);
				// Latched before the exit tween starts, so more taps during the animation cannot
				// start a second match.
				isSelected = true;
				selectedRoomId = roomId;
				Singleton<cGame>.Instance.CreateOrJoinRoom(roomId);
				Singleton<cGame>.Instance.gameState = GameState.MatchMaking;
				// LoadMatchMaking runs only after the exit animation finishes, from
				// ExitAnimationComplete.
				OpenMenuOnAnimationComplete(Singleton<cGame>.Instance.LoadMatchMaking);
				
			
				Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kGameStartWithRoomNumber,selectedRoomId.ToString());
				
				
			}
			else
			{
				Singleton<cGetMoreCoins>.Instance.Open("OUT OF COINS!", "YOU NEED MORE COINS TO IN THIS ROOM");
			}
			
		}
	}

	public void SetAdsObject()
	{
		// The view object outlives its screen, so only an open screen is refreshed.
		if(roomSelectionView != null && isOpen)
		{
			roomSelectionView.SetAdsObject();		
		}
	}
	
	public void StartDrag()
	{
		roomSelectionView.StartDrag();
	}
	
	public void EndDrag()
	{
		roomSelectionView.EndDrag();
	}
	
	public mRoom GetSelectedRoom()
	{
		return Singleton<cEconomyReader>.Instance.RoomList[selectedRoomId];
	}
	
	public int GetSelectedRoomIndex()
	{
		return selectedRoomId;
	}
	
	public void PlayerFBDataReceived ()
	{
		roomSelectionView.LoadPlayerData();
	}
	
	public void FacebookClicked ()
	{
		Singleton<cFacebook>.Instance.Open();
		Singleton<cFacebook>.Instance.playerFBDataReceived.AddListener(PlayerFBDataReceived);
	}
	
	public void FeedbackClicked ()
	{
		Singleton<cHelpShift>.Instance.ShowChat();
	}
	
	public void OpenMenuOnAnimationComplete(CallBackDelegate CallBack)
	{
		
		// Each call replaces the stored callback, so if two exits overlap only the last callback
		// runs.
		this.CallBack = CallBack;
		
		PlayExitAnimation();
		
	}
	
	public void MoveToNextItem()
	{
		roomSelectionView.MoveToNextItem();
	}

	public void MoveToPreviousItem()
	{
		roomSelectionView.MoveToPreviousItem();
	}
	
	
	public void PlayExitAnimation()
	{
		roomSelectionView.PlayExitAnimation();
	}
	
	public void ExitAnimationComplete()
	{
		Close();
		// Close runs first, so the next menu opens after the listener is removed and the view's
		// destruction has been requested.
		CallBack();
	}
	
	public void Close()
	{
		// Matches the AddListener in FacebookClicked, so the handler does not outlive the screen.
		Singleton<cFacebook>.Instance.playerFBDataReceived.RemoveListener(PlayerFBDataReceived);
		isOpen = false;
		roomSelectionView.Close();
		
	}
	
	public void LeftArrowClicked()
	{
		// Ignores the tap at the first room and while a coroutine move is still running.
		if(roomSelectionView.selectedIndex > 0 && !roomSelectionView.isMoving)
		{
			roomSelectionView.MoveToPreviousItem();
		}
	}
	
	public void RightArrowClicked()
	{
		int totalRooms = Singleton<cEconomyReader>.Instance.RoomList.Count;
		
		// With 5 rooms, index 4 is the last one, so a tap there is ignored.
		if(roomSelectionView.selectedIndex < totalRooms - 1 && !roomSelectionView.isMoving)
		{
			roomSelectionView.MoveToNextItem();
		}
	}
	
	public void ShowAds()
	{
			if(Singleton<cAds>.Instance.IsAdsAvailable())
		{
			Singleton<cAds>.Instance.ShowAds();
		}
	}

	public void RechargeSetOkClicked()
	{
		Singleton<cGame>.Instance.gameState = GameState.SetsMarket;		
		OpenMenuOnAnimationComplete(OpenChessSetMarket);
	}

	public void OpenChessSetMarket()
	{
		var set = Singleton<cChessSet>.Instance.GetCurrentChessSet();
		// Opens the market that matches the current set's type; any other type opens nothing.
		if(set.SetType == SetType.Standard)
		{
			Singleton<cMarket>.Instance.Open(cMarket.Market.Standard);
		}
		else if(set.SetType == SetType.Premium)
		{
			Singleton<cMarket>.Instance.Open(cMarket.Market.Premium);
		}
		else if(set.SetType == SetType.Country)
		{
			Singleton<cMarket>.Instance.Open(cMarket.Market.Country);
		}
	}
}
