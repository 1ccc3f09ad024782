/*
 * Shows the player's profile as a dialog. Open builds the view, fills it from cPlayer's player
 * object, and scales it from zero up to full size. While the view is open it listens for Facebook
 * data, so any update refills the labels. PlayExitAnimation pops the view and shrinks it, then
 * calls Close, which removes the listener and destroys the object.
 */
using UnityEngine;
using DG.Tweening;

public class cPlayerView
{
	private rPlayer playerRefs;

    private GameObject playerProfile;

	public void Open ()
	{
		Singleton<cFacebook>.Instance.playerFBDataReceived.AddListener(PlayerFBDataRecieved);
        // cPlayer.Close is passed as the view stack's close callback, so dismissing the dialog
        // from the stack runs the same exit path as the close button.
        playerProfile = Singleton<cViewStack>.Instance.CreateView("PlayerProfile", Singleton<cPlayer>.Instance.Close, ViewScreenType.Dialog, Layer.Top, false);
		playerRefs = playerProfile.GetComponent<rPlayer> ();
		// The panel starts at zero scale so the tween below can grow it to full size over 0.3
		// seconds.
		playerRefs.parent.localScale = Vector3.zero;
		LoadPlayerData ();
		
		DOTween.Sequence ().Append (playerRefs.parent.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack)).Play ();
		
	}

	public void LoadPlayerData ()
	{
		
		mPlayer player = Singleton<cPlayer>.Instance.player;
		playerRefs.PlayerName.text = player.Name;
		playerRefs.level.text = player.Level.ToString ();
		playerRefs.rank.text = player.Rank.ToString ();
		playerRefs.gamesWon.text = player.GamesWon.ToString ();
		playerRefs.gamesLost.text = player.GamesLost.ToString ();
		playerRefs.winningStreak.text = player.WinningStreaks.ToString ();

		// Total matches is computed as won plus lost. Draws always show "0".
		playerRefs.totalMatches.text = (player.GamesWon + player.GamesLost).ToString();
		playerRefs.tropies.text = player.Trophies.ToString();
		playerRefs.checkmate.text = Singleton<cMasterPrefs>.Instance.CheckMateWins.ToString();

		playerRefs.gamesDraw.text = "0";

		playerRefs.rankText.text =  "Rank :";
		playerRefs.winPercentageText.text =  "Win Percentage :";
		playerRefs.gamesDrawText.text =  "Draw Matches";
		playerRefs.gamesWonText.text =  "Matches Won";
		playerRefs.gamesLostText.text =  "Matches Lost";
		playerRefs.checkmateText.text =  "Checkmate";
		playerRefs.winningStreakText.text =  "Winning Streak";
		playerRefs.totalMatchesText.text =  "Total Matches";

		
		// The percentage is set only after at least one game, which avoids 0/0. For example, 3 won
		// and 1 lost gives 0.75, times 100 is 75, shown as "75 %".
		if (player.GamesWon > 0 || player.GamesLost > 0){
			playerRefs.winPercentage.text = ((int)(((float)player.GamesWon/(float)(player.GamesWon + player.GamesLost))*100)).ToString() + " %";
		}


		// The picture is set only once a texture exists. Until then the prefab's image stays.
		if (player.Picture != null) {
			playerRefs.playerProfilePic.texture = player.Picture;
		}
	

	}

	public void PlayerFBDataRecieved()
	{
		// This handler runs again whenever Facebook data arrives, so a name or picture that comes
		// late replaces the earlier values.
		LoadPlayerData ();
	}

	public void PlayExitAnimation ()
	{
        // The view is popped from the stack before the shrink animation. Close runs only when the
        // animation finishes.
        Singleton<cViewStack>.Instance.PopView(playerProfile);
        Sequence closeAnim = DOTween.Sequence()
        .Append(playerRefs.parent.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack))
        .AppendCallback(Close).Play();
	}

	public void Close ()
	{
		// This removes the listener added in Open, so a destroyed view no longer receives Facebook
		// updates.
		Singleton<cFacebook>.Instance.playerFBDataReceived.RemoveListener(PlayerFBDataRecieved);
        GameObject.Destroy(playerRefs.gameObject);
	}
}
