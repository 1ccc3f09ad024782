/*
 * Scene-side handlers for the room-selection screen's buttons and scroll events. Each one forwards
 * to a singleton controller, most after a click sound. The market button leaves through
 * cRoomSelection's exit animation, while settings, profile and dialogs open without closing this
 * screen.
 */
using UnityEngine;
using DG.Tweening;

public class eRoomSelection : MonoBehaviour {
	
	public void StartDrag()
	{		
		Singleton<cRoomSelection>.Instance.StartDrag();
	}

	public void EndDrag()
	{		
		Singleton<cRoomSelection>.Instance.EndDrag();
	}
	
	public void SettingsClicked()
	{
		
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);		
		Singleton<cSettings>.Instance.Open(false);
	}

	public void LeaderBoardClicked()
	{
		
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);		
		Singleton<cCommonDialog>.Instance.Show("Sorry","Leaderboard Not available yet",DialogButtonType.Ok,null);
	}

	public void FeedbackClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
		Singleton<cRoomSelection>.Instance.FeedbackClicked();
	}
	
	public void FacebookClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
		Singleton<cRoomSelection>.Instance.FacebookClicked();
	}
	
	public void ShowVideo()
	{		
		Singleton<cRoomSelection>.Instance.ShowAds();
	}
	
	public void MarketClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BackButtonSfx);
		// The game state is set before the exit animation, so it already reads MainMarket while
		// the room screen animates out.
		Singleton<cGame>.Instance.gameState = GameState.MainMarket;
		Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kMarketOpen, string.Empty);
		// cMainMarket.Open is bound now but runs only when the exit tween completes.
		Singleton<cRoomSelection>.Instance.OpenMenuOnAnimationComplete(Singleton<cMainMarket>.Instance.Open);
	}

	public void PlayerPictureClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);
		Singleton<cPlayer>.Instance.Open();
	}

	//Only purpose of this method is to delete state of Player if any
	
	public void DeletePlayerState()
	{
		// Deletes every PlayerPrefs key and writes the change immediately.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
	
	public void LeftArrowClicked()
	{
		Singleton<cRoomSelection>.Instance.LeftArrowClicked();
	}
	
	public void RightArrowClicked()
	{
		Singleton<cRoomSelection>.Instance.RightArrowClicked();
	}
}
