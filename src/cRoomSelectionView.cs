/*
 * Builds the room-selection screen from the rRoomSelection prefab references, fills each room card
 * from cEconomyReader's RoomList and the player's level, and runs a snapping horizontal carousel.
 * Open must run first, because it creates the view, sizes the distance arrays and measures the
 * card spacing that every later position uses. The controller calls SnapScrollItems each frame. It
 * rescales the cards near the selection, picks the nearest card, and eases the panel toward it,
 * except while a drag or an arrow-driven coroutine move is in progress. The exit tween calls back
 * into cRoomSelection, which then calls Close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class cRoomSelectionView
{	
	/// <summary>
	/// Component on the view that cViewStack creates; every other member here reaches scene objects
	/// through it.
	/// </summary>
	private rRoomSelection roomSelectionRefs;
	/// <summary>
	/// True between StartDrag and EndDrag; while it is set, snapping neither moves the panel nor
	/// plays the swipe sound.
	/// </summary>
	private bool isDragging = false;
	float[] distance;
	float[] distanceFromLeft;
	float[] distanceFromRight;
	
	int roomItemLength;
	/// <summary>
	/// Horizontal gap in anchored units between neighbouring cards, taken from the first two; card
	/// n is centred when the panel sits at n * -roomItemDistance.
	/// </summary>
	int roomItemDistance;
	/// <summary>
	/// World-space gap between the centre marker and card 1 when the screen opens, used as the
	/// distance at which a card has shrunk to 0.8 scale.
	/// </summary>
	int distanceFromCenter;
	
	/// <summary>
	/// Set by EndDrag so that the next snap pass refreshes button interactability.
	/// </summary>
	bool interactableUpdate;
	
	float roomsDefaultPosY;
	float playerDefaultPosX;
	float videoDefaultPosX;
	float bottomElementsDefaultPosY;
	float marketDefaultPosX;
	
	/// <summary>
	/// Starts at 1 and keeps its value across opens, because the controller reuses this instance,
	/// so the carousel reopens on the last card viewed.
	/// </summary>
	public int selectedIndex = 1;
	private int previousIndex = -1;
	/// <summary>
	/// True while MoveToNextItemCoroutine runs; snapping and arrow taps are skipped until it ends.
	/// </summary>
	public bool isMoving;
	
	private int totalRooms;

	public cRoomSelectionView ()
	{
	}
	
	public void Open()
	{
		Singleton<cGameAudio>.Instance.PlayMusic();
		Singleton<cGameAudio>.Instance.FadeMusic(1f);
		
		Singleton<cLevelProgression>.Instance.CheckForLevelUp();
		
		// Registers QuitConfirmation with the view stack along with the new full-screen view.
		GameObject roomSelectionView = Singleton<cViewStack>.Instance.CreateView("RoomSelection",this.QuitConfirmation,ViewScreenType.FullScreenMenu, Layer.Medium, false);
		
		roomSelectionRefs = roomSelectionView.GetComponent<rRoomSelection>();
		
		roomItemLength = roomSelectionRefs.roomGameObjects.Length;

		distance = new float[roomItemLength];		// Will hold distance of each room item from center
		distanceFromLeft = new float[roomItemLength];		// Will hold distance of each room item from left point
		distanceFromRight = new float[roomItemLength];		// Will hold distance of each room item from right point

		previousIndex = selectedIndex;
		
		
		// Needs at least two room objects; cards at x = 0 and x = 400 give a spacing of 400.
		roomItemDistance = (int)Mathf.Abs(roomSelectionRefs.roomGameObjects[1].GetComponent<RectTransform>().anchoredPosition.x - roomSelectionRefs.roomGameObjects[0].GetComponent<RectTransform>().anchoredPosition.x);
		distanceFromCenter = (int)Mathf.Abs(roomSelectionRefs.center.transform.position.x - roomSelectionRefs.roomGameObjects[1].transform.position.x);
		
		// Places the panel straight at the stored selection without animating, so index 1 with a
		// spacing of 400 gives x = -400.
		roomSelectionRefs.panel.anchoredPosition = new Vector2(selectedIndex * -roomItemDistance, roomSelectionRefs.panel.anchoredPosition.y);

		
		
		LoadPlayerData();       
		LoadRoomsData();		
		SetFacebookData();		

		
		
		// Recorded before PlayInitialAnimations moves these elements, so the exit tween can return
		// them to these positions.
		roomsDefaultPosY = roomSelectionRefs.rooms.transform.localPosition.y;
		playerDefaultPosX = roomSelectionRefs.Player.transform.localPosition.x;
		videoDefaultPosX = roomSelectionRefs.video.transform.localPosition.x;
		
		bottomElementsDefaultPosY = roomSelectionRefs.bottonElements.transform.localPosition.y;
		marketDefaultPosX = roomSelectionRefs.market.transform.localPosition.x;


		roomSelectionRefs.feedbackText.text = "Feedback";
		SetAdsObject();
		PlayInitialAnimations();
		
		// Must be read before CheckLeftRightArrows, which compares the selection against it.
		totalRooms = Singleton<cEconomyReader>.Instance.RoomList.Count;
		
		CheckLeftRightArrows();
	}
	
	public void SetAdsObject()
	{
		if(Singleton<cAds>.Instance.IsAdsAvailable())
		{
			roomSelectionRefs.adsAvailableObject.SetActive(true);
			roomSelectionRefs.adsNotAvailableObject.SetActive(false);
		}
		else
		{
			roomSelectionRefs.adsAvailableObject.SetActive(false);
			roomSelectionRefs.adsNotAvailableObject.SetActive(true);
	
		}
	}
	
	public void SetFacebookData()
	{
	    // Hides the login prompt once the reward has been given.
	    roomSelectionRefs.facebookObject.SetActive(!Singleton<cMasterPrefs>.Instance.IsFacebookRewardGiven);
	    roomSelectionRefs.rewardText.text = "Reward";
		roomSelectionRefs.rewardAmountText.text = Singleton<cEconomyReader>.Instance.FacebookLoginReward.ToString();
	}
	
	public void PlayInitialAnimations()
	{		
		Sequence mySequence = DOTween.Sequence();
		// The rooms drop in first, then the four side elements slide in together, because each
		// Join runs alongside the Append before it.
		mySequence.
		AppendInterval(0.2f).
		Append(roomSelectionRefs.rooms.DOLocalMoveY(-58, 0.3f).SetEase(Ease.OutBack)).
		Append(roomSelectionRefs.Player.DOLocalMoveX(0, 0.2f).SetEase(Ease.OutBack)).
		Join(roomSelectionRefs.video.DOLocalMoveX(0, 0.2f).SetEase(Ease.OutBack)).
		Join(roomSelectionRefs.bottonElements.DOLocalMoveY(0, 0.2f).SetEase(Ease.OutBack)).
		Join(roomSelectionRefs.market.DOLocalMoveX(0, 0.2f).SetEase(Ease.OutBack));
		
		mySequence.Play();
	}
	
	public void LoadPlayerData()
	{
		// Set player name and details
		mPlayer player = Singleton<cPlayer>.Instance.player;
		roomSelectionRefs.playerName.text = player.Name;
		roomSelectionRefs.level.text =player.Level.ToString();
		roomSelectionRefs.rank.text = player.Rank;
		roomSelectionRefs.levelSlider.minValue = 0;
		// The slider spans the XP of the current level and shows the XP earned so far; for
		// example, 500 for the level with 200 still required shows 300.
		roomSelectionRefs.levelSlider.maxValue = Singleton<cLevelProgression>.Instance.XPForLevel();
		roomSelectionRefs.levelSlider.value =  Singleton<cLevelProgression>.Instance.XPForLevel() - Singleton<cLevelProgression>.Instance.XPRequiredForNextLevel();
		
		// Set texture of image
		if(player.Picture != null)
		{
			// Without a picture, the prefab's texture stays.
			roomSelectionRefs.playerPicture.texture = player.Picture;
		}
	}
	
	
	private void LoadRoomsData()
	{
		int i = 0;
		
		// Cards are matched to RoomList entries by position, so RoomList must hold at least as
		// many rooms as roomList has cards.
		foreach(rRoomInfo roomInfo in roomSelectionRefs.roomList)
		{
			mRoom room = Singleton<cEconomyReader>.Instance.RoomList[i];
			
			// eRoomInfo reads this id in Start and passes it to cRoomSelection.RoomSelected.
			roomInfo.roomId = i;
			// An entry fee of -1 shows the fixed 1000 minimum stake, which matches the fallback in
			// cRoomSelection.RoomSelected.
			if(room.EntryFee!= -1)
			{
			    roomInfo.prize.text = room.Prize.ToString();
    			roomInfo.entryFees.text = room.EntryFee.ToString();
				roomInfo.entryFeesLabel.text = "ENTRY FEES";
			}
			else
			{
    			roomInfo.prize.text = (Singleton<cPlayer>.Instance.GetCoins()*2).ToString();
    			roomInfo.prize.text = "Double Your Coins";
				roomInfo.prize.alignment = TextAnchor.MiddleCenter;
    			roomInfo.entryFees.text = 1000.ToString();
				roomInfo.entryFeesLabel.text = "MINIMUM STAKE";
			}
			
			roomInfo.modeText.text = "MODE:";
			roomInfo.modeTypeText.text = GetModeTypeName(room.GamePlayModeType);
			// A locked card shows its required level and its button is disabled.
			if(isRoomUnLocked(room.UnlockedLevel))
			{
			    roomInfo.locked.SetActive(false);
				roomInfo.gameObject.GetComponent<Button>().interactable = true;
			}
			else
			{
	        	roomInfo.locked.SetActive(true);
    			roomInfo.levelUnlock.text = "Level : " + room.UnlockedLevel;
				roomInfo.gameObject.GetComponent<Button>().interactable = false;
			}
			
			roomInfo.enabledHints.SetActive(room.isHintAllowed);
			roomInfo.disabledHints.SetActive(!room.isHintAllowed);
			
			roomInfo.enabledUndo.SetActive(room.isUndoAllowed);
			roomInfo.disabledUndo.SetActive(!room.isUndoAllowed);
			
			i++;
		}
	}
	
	private bool isRoomUnLocked(int unlockedLevel)
	{
		// The check is inclusive: a room unlocks when the player's level reaches its
		// UnlockedLevel.
		return (Singleton<cPlayer>.Instance.GetLevel() >= unlockedLevel);
	}
	
	private string GetModeTypeName(GameModeType modeType)
	{
		
		if(modeType == GameModeType.None)
		{
			return string.Empty;
		}
		else if(modeType == GameModeType.Random)
		{
			return "Random";
		}
		else if(modeType == GameModeType.Regular)
		{
			return "Regular";
		}
		else if(modeType == GameModeType.Scenario)
		{
			return "Scenario";
		}
		
		// Any mode not listed above gets an empty label.
		return string.Empty;
	}
	
	public void SnapScrollItems()
	{	
		for(int i = 0; i < roomItemLength; i++)
		{
			Transform itemTransform = roomSelectionRefs.roomGameObjects[i].transform;
			distance[i] = Mathf.Abs(roomSelectionRefs.center.transform.position.x -  itemTransform.position.x);
			distanceFromLeft[i] = Mathf.Abs(roomSelectionRefs.left.transform.position.x -  itemTransform.position.x);
			distanceFromRight[i] = Mathf.Abs(roomSelectionRefs.right.transform.position.x  - itemTransform.position.x);
			
			// Only the selected card and its two neighbours are rescaled; the other cards keep
			// their last scale.
			if(i <= selectedIndex + 1 && i >= selectedIndex - 1)
			{
				// Scale falls linearly from 1.0 at the centre to 0.8 at distanceFromCenter; with a
				// gap of 400, a card 200 away gets 0.9.
				float scale = (((distanceFromCenter - distance[i]) / distanceFromCenter) * 0.2f) + 0.8f;
				itemTransform.localScale = new Vector3(scale , scale, 1f);
			}
		}

		
		// Distances and scales are still updated above, but choosing and snapping wait until the
		// coroutine move ends.
		if(isMoving)
		{
			return;
		}

		
		float minDistance = Mathf.Min(distance);
		float minDistanceFromRight = Mathf.Min(distanceFromRight);
		float minDistanceFromLeft = Mathf.Min(distanceFromLeft);
		
		// When the panel moves right, the card nearest the left marker is chosen; when it moves
		// left, the card nearest the right marker; at rest, the card nearest the centre. On a tie
		// the highest index wins.
		if(roomSelectionRefs.scrollRect.velocity.x > 0)
		{
			for(int i = 0; i < roomItemLength; i++)
			{
				if(minDistanceFromLeft == distanceFromLeft[i])
				{
					selectedIndex = i;
				}
			}
		}
		else if(roomSelectionRefs.scrollRect.velocity.x < 0)
		{
			for(int i = 0; i < roomItemLength; i++)
			{
				if(minDistanceFromRight == distanceFromRight[i])
				{
					selectedIndex = i;
				}
			}
		}
		else
		{
			for(int i = 0; i < roomItemLength; i++)
			{
				if(minDistance == distance[i])
				{
					selectedIndex = i;
				}
			}		
		}
		
		// While dragging, the panel follows the scroll rect and nothing snaps.
		if(!isDragging)
		{
			if(selectedIndex != previousIndex)
			{
				previousIndex = selectedIndex;
				CheckLeftRightArrows();
				Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SwashSfx);
			}

			// Moves 6 * deltaTime of the remaining gap each frame, about 10% per frame at 60 fps,
			// so the panel eases in toward the target.
			LerpToNextItem(selectedIndex * -roomItemDistance, 6f);
			UpdateButtionInteractable();
		}
		
		if(interactableUpdate)
		{
			interactableUpdate = false;
			UpdateButtionInteractable();
		}
	}
	
	private void LerpToNextItem(int position, float speedFactor)
	{
		// Mathf.Lerp clamps t, so a long frame where deltaTime * speedFactor is above 1 lands
		// exactly on the target.
		float newPosX = Mathf.Lerp(roomSelectionRefs.panel.anchoredPosition.x, position, Time.deltaTime * speedFactor);
		Vector3 newPos = new Vector2(newPosX, roomSelectionRefs.panel.anchoredPosition.y);
		roomSelectionRefs.panel.anchoredPosition = newPos;
	}
	
	public void MoveToNextItem()
	{
		isMoving = true;
		// The caller must make sure a next card exists; RightArrowClicked checks this bound.
		selectedIndex += 1;
		
		// The coroutine runs on the cRoomSelection singleton, because this plain class cannot host
		// one.
		Singleton<cRoomSelection>.Instance.StartCoroutine(MoveToNextItemCoroutine(selectedIndex * -roomItemDistance));
		CheckLeftRightArrows();
	}
	
	private void CheckLeftRightArrows()
	{
		// Arrow visibility depends on totalRooms from RoomList, not on the number of card objects.
		if(selectedIndex == totalRooms - 1)
		{
			HideRightArrow();
		}
		else
		{
			ShowRightArrow();
		}

		if(selectedIndex == 0)
		{
			HideLeftArrow();
		}
		else
		{
			ShowLeftArrow();
		}
	}
	
	public  IEnumerator MoveToNextItemCoroutine(int position)
	{
		// Steps every 0.01 s until the panel is within 10 units of the target; SnapScrollItems
		// eases off that last stretch once isMoving clears.
		while(roomSelectionRefs.panel.anchoredPosition.x > position + 10 || roomSelectionRefs.panel.anchoredPosition.x < position - 10)
		{
			yield return new WaitForSeconds(0.01f);
			LerpToNextItem(position,10.0f);
		}
		
		isMoving = false;
		
	}
	
	public void MoveToPreviousItem()
	{
		isMoving = true;
		selectedIndex -= 1;
		
		Singleton<cRoomSelection>.Instance.StartCoroutine(MoveToNextItemCoroutine(selectedIndex * -roomItemDistance));
		CheckLeftRightArrows();
	}
	
    public void UpdateButtionInteractable()
    {
        // Leaves only the centred card pressable, and only if that room is unlocked.
        for(int i = 0; i < roomItemLength; i++)
        {
               mRoom room = Singleton<cEconomyReader>.Instance.RoomList[i];
                if(i == selectedIndex && isRoomUnLocked(room.UnlockedLevel))
                {   roomSelectionRefs.roomList[i].roomButton.interactable = true;}
                else
                {
                    roomSelectionRefs.roomList[i].roomButton.interactable = false;
                }
        }
    }
	
	public void StartDrag()
	{
		isDragging = true;
	}

	
	public void EndDrag()
	{
	    isDragging=false;
	    // The refresh waits for the next SnapScrollItems call.
	    interactableUpdate = true;
	}
	
	
	public void PlayExitAnimation()
	{
		// The blocker is turned on before the exit tween starts.
		roomSelectionRefs.blocker.SetActive(true);
		Sequence mySequence = DOTween.Sequence();
		// Returns the elements to the positions recorded in Open with InBack, the reverse of the
		// entry's OutBack, then waits 0.1 s before ExitAnimationComplete.
		mySequence.Append(roomSelectionRefs.rooms.DOLocalMoveY(roomsDefaultPosY, 0.17f).SetEase(Ease.InBack)).
		Append(roomSelectionRefs.Player.DOLocalMoveX(playerDefaultPosX, 0.17f).SetEase(Ease.InBack)).
		Join(roomSelectionRefs.video.DOLocalMoveX(videoDefaultPosX, 0.17f).SetEase(Ease.InBack)).
		Join(roomSelectionRefs.bottonElements.DOLocalMoveY(bottomElementsDefaultPosY, 0.17f).SetEase(Ease.InBack)).
		Join(roomSelectionRefs.market.DOLocalMoveX(marketDefaultPosX, 0.17f).SetEase(Ease.InBack)).
		AppendInterval(0.1f).
		AppendCallback(Singleton<cRoomSelection>.Instance.ExitAnimationComplete);
		
		mySequence.Play();
	}

	public void Close()
	{	
		// Destroys the scene view only; this object and its selectedIndex stay for the next Open.
		GameObject.Destroy(roomSelectionRefs.gameObject);
	}
	
	public void QuitConfirmation()
	{
		Singleton<cAppState>.Instance.QuitConfirmation();
	}
	
	public void ShowLeftArrow()
	{
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(roomSelectionRefs.previousButton.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));
		
	}
	
	public void HideLeftArrow()
	{
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(roomSelectionRefs.previousButton.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack));
	}
		
	public void ShowRightArrow()
	{
		Sequence mySequence = DOTween.Sequence();
		// Shown at x scale -1, so the right arrow appears horizontally mirrored; hiding it scales
		// it to zero.
		mySequence.Append(roomSelectionRefs.nextButton.transform.DOScale(new Vector3(-1f,1f,1f), 0.2f).SetEase(Ease.OutBack));
	}
	
	public void HideRightArrow()
	{
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(roomSelectionRefs.nextButton.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack));
		
	}
}
