/*
 * Builds and plays the end-of-match screen. Open must run first: it caches the cGameOver and cGame
 * singletons, spawns the "GameOver" prefab under the Canvas and fades the music. The public entry
 * points (CheckMate, TimeOver, Disconnected, StaleMate, RepeatMoves, GameHacked) then set texts on
 * the rGameOver references and start DOTween sequences. The time-over path chains several stages:
 * an intro slide, two parallel count-up coroutines that meet in CountUpAnimationCompleted, a
 * penalty reveal and count-down on the side that ran out of time, then an exit showing the winner.
 * The paths shown end in cGameOver.EndGame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class cGameOverView: MonoBehaviour
{
	public rGameOver gameOverRef;

	/// <summary>
	/// Each count-up coroutine sets its own flag; the second time-over stage waits until both are
	/// true.
	/// </summary>
	bool isPlayerCountUpAnimationComplete, isOpponentCountUpAnimationComplete;

	/// <summary>
	/// Cached by Open; every method that reads these needs Open to have run first.
	/// </summary>
	cGameOver gameOverInstance;
	cGame gameInstance;

	public void Open()
	{
		gameOverInstance = Singleton<cGameOver>.Instance;
		gameInstance = Singleton<cGame>.Instance;

		//Create object
		gameOverRef = Instantiate (Resources.Load<GameObject>("GameOver")).GetComponent<rGameOver>();
		// Setting transform.parent keeps the world position, so local position and scale are reset
		// next to centre the panel inside the Canvas at its authored size.
		gameOverRef.transform.parent = GameObject.Find("Canvas").transform;
		gameOverRef.transform.localPosition = Vector3.zero;
		gameOverRef.transform.localScale = Vector3.one;

		gameOverRef.PlayerPointsText.text = "Points :";
		gameOverRef.opponentPointsText.text = "Points :";

		Singleton<cGameAudio>.Instance.FadeMusic (0.4f);

	}

	#region CheckMateAnimation

	public void CheckMate(){
		CheckmateAnimation ();
	}

	#endregion

	#region Forfeit

	/// <summary>
	/// Fills both profile cards before the time-over animation, because that animation slides them
	/// on screen and counts their points.
	/// </summary>
	public void TimeOver(){
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.TimeOverSfx);

		SetPlayerData ();
		SetOpponentData ();

		gameOverRef.gameOverText.text = "TIME OVER!";

		TimeOverStartAnimation ();
	}

	#endregion


	#region Players_Profile

	public void SetPlayerData(){
		mPlayer player = Singleton<cPlayer>.Instance.player;
		gameOverRef.playerName.text = player.Name;
		gameOverRef.playerLevel.text = player.Level.ToString();
		gameOverRef.PlayerTrophies.text = player.Trophies.ToString ();
		// Starts at "0" because the count-up coroutines then write 1, 2, 3 and so on up to the
		// final score.
		gameOverRef.playerPointsValue.text = "0";
		if(player.Picture != null)
			gameOverRef.playerProfilePicture.texture = player.Picture;
	}

	public void SetOpponentData(){
		mPlayer opponent = Singleton<cPlayer>.Instance.opponent;
		gameOverRef.opponentName.text = opponent.Name;
		gameOverRef.opponentLevel.text = opponent.Level.ToString();
		gameOverRef.opponentTrophies.text = opponent.Trophies.ToString ();
		gameOverRef.opponentPointsValue.text = "0";
		LoadOpponentProfilePicture ();
	}

	/// <summary>
	/// The opponent's own picture wins; without one, offline mode asks matchmaking for a picture,
	/// and otherwise the prefab's texture stays.
	/// </summary>
	public void LoadOpponentProfilePicture(){
		if (Singleton<cPlayer>.Instance.opponent.Picture != null)
			gameOverRef.opponentProfilePicture.texture = Singleton<cPlayer>.Instance.opponent.Picture;
		else if(Singleton<cGame>.Instance.isOfflineMode)
			gameOverRef.opponentProfilePicture.texture = Singleton<cMatchMaking>.Instance.GetCurrentOpponentProfilePicture ();
	}

	#endregion

	#region Disconnected

	public void Disconnected(){
		// Texts are only set for a Disconnected result type; for any other type the animation runs
		// with whatever texts the prefab already holds.
		if (gameInstance.matchResultType == MatchResultType.Disconnected) {
			if (Singleton<cGame>.Instance.matchResult == MatchResult.PlayerWon) {
				gameOverRef.gameOverText.text = "YOU WON";
				gameOverRef.gameStatusText.text = "Opponent Left";
			} else {
				gameOverRef.gameOverText.text = "YOU LOST";
				gameOverRef.gameStatusText.text = "Disconnected";
			}
		}

		SimpleTextAnimation ();
	}

	#endregion

	#region StaleMate

	public void StaleMate(){
		gameOverRef.gameOverText.text = "GAME DRAW";
		gameOverRef.gameStatusText.text = "Stalemate";
		// The extra 2 seconds make the hold 3 + 2 = 5 seconds before the panel slides out.
		SimpleTextAnimation (2);
	}

	#endregion

	#region RepeatMoves

	public void RepeatMoves(){
		gameOverRef.gameOverText.text = "GAME DRAW";
		gameOverRef.gameStatusText.text = "Repeated Same Move";
		SimpleTextAnimation ();
	}

	#endregion

	#region GameHacked

	public void GameHacked(){
		gameOverRef.gameOverText.text = "GAME DRAW";
		gameOverRef.gameStatusText.text = "Some one Hacked";
		SimpleTextAnimation ();
	}

	#endregion

	#region CheckMate

	void CheckmateAnimation(){
		gameOverRef.checkMate.gameObject.SetActive(true);
		// Text and blur are parked off screen at x 600 and -600, and the checkmate mark starts at
		// zero scale so it can grow in.
		gameOverRef.gameOverTextObject.localPosition = new Vector3 (600, -4.3f, 0);
		gameOverRef.blur.localPosition = new Vector3 (-600, 0, 0);
		gameOverRef.checkMate.localScale = Vector3.zero;
		gameOverRef.gameOverTextParent.localPosition = new Vector3 (0, -86, 0);

		DG.Tweening.Sequence seq = DOTween.Sequence ();
		// Waits 2 s, plays the blade sound, darkens the background, grows the checkmate mark in
		// 0.3 s, fades in the blade while moving it with a glow flash and swash, holds 1.2 s,
		// swashes again, shrinks the mark in 0.2 s, then hands over to the bonus step.
		seq.AppendInterval (2).AppendCallback (PlayCheckmateBladeSound).AppendCallback (ActivateDarkBG)
			.Append(gameOverRef.checkMate.DOScale (Vector3.one, 0.3f).SetEase(Ease.OutBack))
			.Append(gameOverRef.bladeImage.DOFade (1, 0.05f)).AppendCallback (ActivateInstantGlow).AppendCallback (PlaySwashSound)
			.Join(gameOverRef.blade.DOLocalMove (new Vector3(-10, 110, 0), 0.07f).SetEase(Ease.InQuart)).AppendInterval(1.2f).AppendCallback(PlaySwashSound)
			.Append(gameOverRef.checkMate.DOScale (Vector3.zero, 0.2f).SetEase(Ease.OutBack)).AppendCallback (CheckmateBonusAnimation)
			.Play ();

	}

	void CheckmateBonusAnimation(){
		DeactivateDarkBG ();

		// The bonus shows only if the player won, the chess set gives a bonus above zero and this
		// isn't a tutorial; the reward popup then gets 3 seconds before EndGame, otherwise EndGame
		// runs at once.
		if (gameInstance.matchResult == MatchResult.PlayerWon && Singleton<cChessSet>.Instance.GetCheckMateBonus () > 0 && !Singleton<cTutorial>.Instance.isTutorialMode) {
			DG.Tweening.Sequence seq = DOTween.Sequence ();
			seq.AppendInterval (3).AppendCallback (gameOverInstance.EndGame).Play ();
			Singleton<cMainHud>.Instance.ShowReward (Singleton<cChessSet>.Instance.GetCheckMateBonus (), true, "CHECKMATE BONUS!", 0.03f, false, false);
		} else {
			gameOverInstance.EndGame ();
		}
	}

	public void PlayCheckmateBladeSound(){
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.CheckmateBlade);
	}

	void ActivateDarkBG(){
		gameOverRef.BG.SetActive(true);
	}

	void DeactivateDarkBG(){
		gameOverRef.BG.SetActive(false);
	}

	#endregion

	#region Simple_Anim

	/// <summary>
	/// delay adds whole seconds to the 3-second hold; StaleMate passes 2, the others use 0.
	/// </summary>
	void SimpleTextAnimation(int delay = 0){
		ActivateDarkBG ();
		gameOverRef.disconnected.SetActive (true);

		// Start positions: text at x 600, blur at x -600, status panel 500 above; the sequence
		// slides all three to 0, holds, then moves them out to the opposite sides (text to -600,
		// blur to 600, status back up to 500) and calls EndGame.
		gameOverRef.gameOverTextObject.localPosition = new Vector3 (600, -4.3f, 0);
		gameOverRef.blur.localPosition = new Vector3 (-600, 0, 0);
		gameOverRef.gameOverTextParent.localPosition = new Vector3 (0, -33, 0);
		gameOverRef.gameStatus.transform.localPosition = new Vector3 (0, 500, 0);

		DG.Tweening.Sequence seq = DOTween.Sequence ();
		seq.Append(gameOverRef.gameStatus.DOLocalMoveY (0, 0.3f).SetEase(Ease.Linear))
			.AppendCallback(ActivateInstantGlow).Join(gameOverRef.blade.DOLocalMove (new Vector3(-10, 110, 0), 0.07f).SetEase(Ease.InQuart))
			.Join(gameOverRef.gameOverTextObject.DOLocalMoveX (0, 0.2f).SetEase(Ease.Linear)).Join(gameOverRef.blur.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear))
			.AppendInterval(3 + delay).Append (gameOverRef.gameStatus.DOLocalMoveY (500, 0.2f).SetEase (Ease.Linear))
			.Join(gameOverRef.gameOverTextObject.DOLocalMoveX (-600, 0.2f).SetEase (Ease.Linear))
			.Join(gameOverRef.blur.DOLocalMoveX (600, 0.2f).SetEase(Ease.Linear)).AppendCallback(gameOverInstance.EndGame)
			.Play ();
	}

	#endregion

	#region TimeOver

	/// <summary>
	/// Slides the title in, flashes the glow, waits 0.5 s, then brings both profile cards from x
	/// -600 and 600 to the centre with an overshoot before the point counts begin.
	/// </summary>
	void TimeOverStartAnimation(){
		ActivateDarkBG ();
		gameOverRef.TimesUp.SetActive (true);

		gameOverRef.playerTimePenaltyText.text = "TIME PENALTY";
		gameOverRef.OpponentTimePenaltyText.text = "TIME PENALTY";

		gameOverRef.gameOverTextObject.localPosition = new Vector3 (600, -4.3f, 0);
		gameOverRef.blur.localPosition = new Vector3 (-600, 0, 0);
		gameOverRef.gameOverTextParent.localPosition = new Vector3 (0, 187, 0);

		gameOverRef.player.localPosition = new Vector3 (-600, 0, 0);
		gameOverRef.opponent.localPosition = new Vector3 (600, 0, 0);

		DG.Tweening.Sequence seq = DOTween.Sequence ();
		seq.Append(gameOverRef.gameOverTextObject.DOLocalMoveX (0, 0.2f).SetEase(Ease.Linear)).Join (gameOverRef.blur.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear))
			.AppendCallback(ActivateInstantGlow).AppendInterval (0.5f).Append(gameOverRef.player.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack))
			.Join (gameOverRef.opponent.DOLocalMoveX (0, 0.5f).SetEase(Ease.OutBack)).AppendCallback (PlayPointsCountAnimation)
			.Play ();
	}

	/// <summary>
	/// After 1 s the penalty panel appears on one side: the player's for a PlayerTimeOver result,
	/// the opponent's for any other result type. Its penalty text is set and pulsed to 3x and back
	/// before the count-down starts.
	/// </summary>
	void TimeOverSecondAnimation(){
		DG.Tweening.Sequence seq = DOTween.Sequence ();
		seq.AppendInterval (1);
		if (gameInstance.matchResultType == MatchResultType.PlayerTimeOver) {
			seq.AppendCallback (ActivatePlayerPenalty).Append(gameOverRef.playerPaneltyObject.DOScale(Vector3.one, 0.2f))
				.AppendCallback (ActivatePenaltyPoints).Append(gameOverRef.playerPenaltyPoints.transform.DOScale(new Vector3(3,3,3), 0.2f).SetLoops(2, LoopType.Yoyo));
		} else {
			seq.AppendCallback (ActivateOpponentPenalty).Append(gameOverRef.opponentPaneltyObject.DOScale(Vector3.one, 0.2f))
				.AppendCallback (ActivatePenaltyPoints).Append(gameOverRef.opponentPenaltyPoints.transform.DOScale(new Vector3(3,3,3), 0.2f).SetLoops(2, LoopType.Yoyo));
		}
		seq.AppendCallback(LosserCountDownAnimation).Play ();
	}

	void TimeOverExitAnimation(){
		DG.Tweening.Sequence seq = DOTween.Sequence ();
		seq.AppendInterval (0.9f);
		// The winner's card stays: if the player won, the opponent slides out right and the player
		// settles at x 169; otherwise the player exits left and the opponent settles at -160. The
		// title then slides out, switches to "WINNER", slides back and EndGame follows 0.8 s
		// later.
		if(gameInstance.matchResult == MatchResult.PlayerWon)
			seq.Append(gameOverRef.opponent.DOLocalMoveX(600, 0.6f).SetEase(Ease.InBack)).Append(gameOverRef.player.DOLocalMoveX(169, 0.3f).SetEase(Ease.Linear));
		else
			seq.Append(gameOverRef.player.DOLocalMoveX(-600, 0.6f).SetEase(Ease.InBack)).Append(gameOverRef.opponent.DOLocalMoveX(-160, 0.3f).SetEase(Ease.Linear));
		seq.Join(gameOverRef.gameOverTextObject.DOLocalMoveX (-600, 0.2f).SetEase (Ease.Linear))
			.Join(gameOverRef.blur.DOLocalMoveX (600, 0.2f).SetEase(Ease.Linear)).AppendCallback(SetWinnerText)
			.Append(gameOverRef.gameOverTextObject.DOLocalMoveX (0, 0.2f).SetEase(Ease.Linear)).Join (gameOverRef.blur.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear))
			.AppendInterval(0.8f).AppendCallback(gameOverInstance.EndGame);
		seq.Play ();
	}
	#endregion

	#region Sounds

	void PlaySwashSound(){
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.SwashSfx);
	}

	#endregion

	#region InstantGlow

	void ActivateInstantGlow(){
		// Runs on the cGameOver component, so the flash stops if that component's object is
		// disabled or destroyed.
		gameOverInstance.StartCoroutine (ActivateInstantGlowCoroutine ());
	}

	void ActivatePlayerPenalty(){
		gameOverRef.playerPaneltyObject.gameObject.SetActive (true);
	}

	void ActivateOpponentPenalty(){
		gameOverRef.opponentPaneltyObject.gameObject.SetActive (true);
	}

	IEnumerator ActivateInstantGlowCoroutine(){
		gameOverRef.instantGlow.SetActive (true);
		yield return new WaitForSeconds (0.05f);
		gameOverRef.instantGlow.SetActive (false);
	}

	#endregion

	#region Points_Count

	void PlayPointsCountAnimation(){
		// Both counters start together and run on the cGame component; whichever finishes second
		// triggers the next stage.
		Singleton<cGame>.Instance.StartCoroutine (PlayerPointsCountUpAnimation ());
		Singleton<cGame>.Instance.StartCoroutine (OpponentPointsCountUpAnimation ());
	}

	/// <summary>
	/// Chooses the side by the same PlayerTimeOver test as TimeOverSecondAnimation, so the
	/// count-down hits the card that shows the penalty.
	/// </summary>
	void LosserCountDownAnimation(){
		if (gameInstance.matchResultType == MatchResultType.PlayerTimeOver)
			gameOverInstance.StartCoroutine (PlayerPointsCountDownAnimation ());
		else
			gameOverInstance.StartCoroutine (OpponentPointsCountDownAnimation());
	}

	/// <summary>
	/// Adds one point every 0.07 s with a tick sound; 20 points take about 1.4 s. A score of zero
	/// or less skips the loop and leaves "0" shown, then the value pulses to 2x and back.
	/// </summary>
	IEnumerator PlayerPointsCountUpAnimation(){
		int points = 0;
		int playerPoints = gameOverInstance.playerPoints;
		float delay = 0.07f;
		while (points < playerPoints) {
			yield return new WaitForSeconds (delay);
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.PointsCountSingleSfx);
			points++;
			if (points <= playerPoints)
				gameOverRef.playerPointsValue.text = points.ToString();
			else
				gameOverRef.playerPointsValue.text = playerPoints.ToString();
		}
		DOTween.Sequence ()
			.Append (gameOverRef.playerPointsValue.transform.DOScale (new Vector3 (2, 2, 2), 0.3f).SetLoops (2, LoopType.Yoyo))
			.Play ();
		isPlayerCountUpAnimationComplete = true;
		CountUpAnimationCompleted ();
	}

	IEnumerator PlayerPointsCountDownAnimation(){
		int playerPoints = gameOverInstance.playerPoints;
		// Example: 30 points with penalties 5 and 3 give 22, so the loop ticks eight times and
		// ends showing 22.
		int remainingPoints = playerPoints - gameOverInstance.paneltyPoints - gameOverInstance.extraPanelty;
		float delay = 0.07f;
		while (playerPoints > remainingPoints) {
			yield return new WaitForSeconds (delay);
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.PointsCountSingleSfx);
			playerPoints --;
			if (playerPoints > remainingPoints)
				gameOverRef.playerPointsValue.text = playerPoints.ToString();
			else
				gameOverRef.playerPointsValue.text = remainingPoints.ToString();
		}
		DOTween.Sequence ()
			.Append (gameOverRef.playerPointsValue.transform.DOScale (new Vector3 (2, 2, 2), 0.3f).SetLoops (2, LoopType.Yoyo))
			.Play ();
		TimeOverExitAnimation ();
	}

	/// <summary>
	/// Mirrors the player count-up for the opponent's card and sets the opponent flag.
	/// </summary>
	IEnumerator OpponentPointsCountUpAnimation(){
		int points = 0;
		int opponentPoints = gameOverInstance.opponentPoints;
		float delay = 0.07f;
		while (points < opponentPoints) {
			yield return new WaitForSeconds (delay);
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.PointsCountSingleSfx);
			points++;
			if (points <= opponentPoints)
				gameOverRef.opponentPointsValue.text = points.ToString();
			else
				gameOverRef.opponentPointsValue.text = opponentPoints.ToString();
		}
		DOTween.Sequence ()
			.Append (gameOverRef.opponentPointsValue.transform.DOScale (new Vector3 (2, 2, 2), 0.3f).SetLoops (2, LoopType.Yoyo))
			.Play ();
		isOpponentCountUpAnimationComplete = true;
		CountUpAnimationCompleted ();
	}

	/// <summary>
	/// Same count-down as the player's, but the final pulse goes to 3x in 0.2 s.
	/// </summary>
	IEnumerator OpponentPointsCountDownAnimation(){
		int opponentPoints = gameOverInstance.opponentPoints;
		int remainingPoints = opponentPoints - gameOverInstance.paneltyPoints - gameOverInstance.extraPanelty;
		float delay = 0.07f;
		while (opponentPoints > remainingPoints) {
			yield return new WaitForSeconds (delay);
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.PointsCountSingleSfx);
			opponentPoints--;
			if (opponentPoints > remainingPoints)
				gameOverRef.opponentPointsValue.text = opponentPoints.ToString();
			else
				gameOverRef.opponentPointsValue.text = remainingPoints.ToString();
		}
		DOTween.Sequence ()
			.Append (gameOverRef.opponentPointsValue.transform.DOScale (new Vector3 (3, 3, 3), 0.2f).SetLoops (2, LoopType.Yoyo))
			.Play ();
		TimeOverExitAnimation ();
	}

	/// <summary>
	/// Called by each count-up; only the one finishing second sees both flags set, so the second
	/// stage starts once per pair of flags.
	/// </summary>
	void CountUpAnimationCompleted(){
		if (isPlayerCountUpAnimationComplete && isOpponentCountUpAnimationComplete) {
			TimeOverSecondAnimation ();
		}
	}

	/// <summary>
	/// Shows the two penalties as one negative number; penalties 5 and 3 give "-8". The same
	/// PlayerTimeOver test as the count-down picks the side.
	/// </summary>
	public void ActivatePenaltyPoints(){
		if (gameInstance.matchResultType == MatchResultType.PlayerTimeOver)
		{
			gameOverRef.playerPenaltyPoints.text = "-" + (gameOverInstance.paneltyPoints + gameOverInstance.extraPanelty);
		}
		else
		{
			gameOverRef.opponentPenaltyPoints.text = "-" + (gameOverInstance.paneltyPoints + gameOverInstance.extraPanelty);
		}
	}
	#endregion

	/// <summary>
	/// Runs while the title is off screen during the exit, so the new word slides in already
	/// changed.
	/// </summary>
	void SetWinnerText(){
		gameOverRef.gameOverText.text = "WINNER";
	}
}
