/*
 * Runs a scripted first game as a step machine. ExecuteTutorialNextStep raises tutorialSteps and
 * ExecuteTutorial runs the matching step from 1 to 7: welcome, layout choice, the trainer's moves,
 * the player's guided turn and the timed-move prompt. Callbacks from the view, HUD and board, such
 * as collider clicks, finished animations and player moves, advance the counter, so the order of
 * those events sets the flow. Trainer moves run as coroutines that show text, wait 2 seconds, then
 * ask the board for the scripted move. A wrong move is undone automatically, and the undo count
 * steers the player toward the hint. Checkmate stores completion, and TutorialCompleted returns to
 * room selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cTutorial : Singleton<cTutorial>
{
	/// <summary>
	/// Set in Open from the stored completion flag and cleared by Close.
	/// </summary>
	public bool isTutorialMode = false;
	public cTutorialView tutorialView;
	/// <summary>
	/// Starts at 0. ExecuteTutorialNextStep increments it before dispatching, so the first call
	/// runs step 1.
	/// </summary>
	public int tutorialSteps = 0;
	public delegate void CallBackDelegate();
	CallBackDelegate CallBack;
	public cHudView hud;
	public rHud gameHudRefs;
	/// <summary>
	/// Counts undos in this run. At 2 or more, the hint circle and the letsUseHint text appear.
	/// </summary>
	int undoCount = 0;
	/// <summary>
	/// canUndo is set true after a wrong move and false after an undo, and CanUndo reports it.
	/// </summary>
	bool canUndo = true, canUseHint = true;

	public string tutorialPlayerName = "You";
	public string trainerName = "Trainer Joe";
	public int trainerLevel = 1;
	public int trainerTrophies = 1200;
	public string trainerJoeTurn = "Trainer Joe's Turn";
	public int tutorialBetCoins = 50;

	public void Open()
	{
		// Tutorial mode is on only while the stored completion flag is false, but the view opens
		// in either case.
		isTutorialMode = !Singleton<cMasterPrefs>.Instance.IsTutorialCompleted;
		tutorialView = new cTutorialView();
		tutorialView.Open();
	}

	public void ExecuteTutorial()
	{
		// Values outside 1 to 7 match no case and do nothing.
		switch (tutorialSteps)
		{
		// The main HUD is hidden while the background stays active, so the welcome object shows
		// over it.
		case 1:
			Singleton<cMainHud>.Instance.DeavtiveMainHud();
			Singleton<cMainHud>.Instance.ActiveBackground();
			tutorialView.ActivateWelcomeObject();
			break;

		case 2:
			
			tutorialView.DisableWelcomeObject();
			break;

		case 3:

			tutorialView.ActivateChooseLayout();
			break;

		case 4:

			Singleton<cTutorial>.Instance.StartCoroutine(DOTrainerFirstMove());

			break;

		case 5:

			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.YourTurnSfx);

			hud.AddBlurText("YOUR TURN", 1f);

			// In 3D the glow is added to the piece sprite. In 2D a glow object is placed at a
			// fixed local position.
			if(Singleton<cMasterPrefs>.Instance.GameMode3D)
			{
				tutorialView.AddPieceGlowInSprite();
			}
			else
			{
				tutorialView.ActivatePieceGlow(new Vector3(-30.6f, -229.5f, 0f));
			}

			// The hand starts at (66, -189). PlayerSelectedPiece moves it to (66, -136) once a
			// piece is picked.
			tutorialView.ActivateHand(new Vector3(66f, -189f, 0f));

			break;

		case 6:

			Singleton<cTutorial>.Instance.StartCoroutine(DOTrainerSecondMove());

			break;

		case 7:

			tutorialView.ActivateThreeSecondsToMoveObject();

			break;
		}
	}

	public void ExecuteTutorialNextStep()
	{
		tutorialSteps++;
		ExecuteTutorial();
	}

	public void InitializationInHud()
	{
		// The HUD view is fetched only on the first call, and later calls reuse it.
		if (hud == null) {
			hud = Singleton<cHud>.Instance.hudViewInstance;
		}

		gameHudRefs = hud.gameHudRefs;

		gameHudRefs.settingObjects.gameObject.SetActive(false);
		gameHudRefs.undoBtn.gameObject.SetActive(false);
		gameHudRefs.hintBtn.gameObject.SetActive(false);
		gameHudRefs.buttonsRightGlow.SetActive(false);
		gameHudRefs.opponent.gameObject.SetActive(false);
		gameHudRefs.player.gameObject.SetActive(false);
		gameHudRefs.hintNotification.gameObject.SetActive (false);
		gameHudRefs.undoNotification.gameObject.SetActive (false);

		// The hint button is moved to a fixed spot at (0, -319), while the other HUD buttons stay
		// hidden.
		gameHudRefs.hintBtn.transform.localPosition = new Vector3 (0f, -319f, 0f);

		// Reparents the opponent chat bubble under the trainer transform.
		hud.gameHudRefs.opponentChatMessageObject.transform.parent = hud.gameHudRefs.trainer;
	}

	public void WelcomeColliderClicked()
	{
		ExecuteTutorialNextStep();
	}

	public void WelcomeDisableAnimmationCompleted()
	{
		// The game is prepared only after the welcome object's disable animation finishes.
		Singleton<cGame>.Instance.PrepareGameInTutorial();
	}

	public void DoTrainerMove()
	{
		tutorialView.DeactivateHand();
		tutorialView.DeactivatePieceGlow();

		ExecuteTutorialNextStep();
	}

	public void PlayerTurn()
	{
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SwashSfx);

		tutorialView.DeactivateHand();
		tutorialView.DeactivatePieceGlow();

		ExecuteTutorialNextStep();
	}

	public void HudAnimationCompleted()
	{
		ExecuteTutorialNextStep();
	}

	public IEnumerator DOTrainerFirstMove()
	{
		tutorialView.ShowGeneralText(tutorialView.firstMoveString);

        hud.AddBlurText(trainerJoeTurn, 1f);

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SwashSfx);

		yield return new WaitForSeconds(2f);

		tutorialView.HideGeneralText();

		Singleton<cGame>.Instance.chessBoard.DoTutorialFirstMove();
	}



	public void PlayerSelectedPiece()
	{
		// Acts only during step 5; piece selections at any other step are ignored.
		if(tutorialSteps == 5)
		{
			Singleton<cGame>.Instance.chessBoard.RemoveSpriteGlowFromPiece("e7");

			tutorialView.DeactivateHand();
			
			tutorialView.ActivateHand(new Vector3(66f, -136f, 0f));


			// The glow's y position depends on the mode: -163.1 in 3D and -171.1 in 2D.
			if(Singleton<cMasterPrefs>.Instance.GameMode3D)
			{			
				tutorialView.ActivatePieceGlow(new Vector3(-30.6f, -163.1f, 0f));
			}
			else
			{
				tutorialView.ActivatePieceGlow(new Vector3(-30.6f, -171.1f, 0f));
			}

            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.PiecePick);
		
		}
	}

	public void PlayerCompletedFirstMove()
	{
		// Starts the trainer's second move directly, without advancing tutorialSteps as step 6
		// would.
		Singleton<cTutorial>.Instance.StartCoroutine(DOTrainerSecondMove());
	}

	public IEnumerator DOTrainerSecondMove()
	{
		hud.AddBlurText(trainerJoeTurn, 1f);

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.SwashSfx);

		tutorialView.ShowGeneralText(tutorialView.secondMoveString);

		yield return new WaitForSeconds(2f);

		tutorialView.HideGeneralText();

		Singleton<cGame>.Instance.chessBoard.DoTutorialSecondMove();
	}

	public void PlayerDidWrongMove()
	{
		tutorialView.PlayerDidMove();

		tutorialView.StopHintsAnimation();

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.IllegalMoveSfx);

		// The undo runs 2 seconds later, so the error text and sound come first.
		Singleton<cTutorial>.Instance.StartCoroutine(UndoMove());

		hud.AddFloatingText(tutorialView.notTheCheckmateMove, true);

		// Undo is re-enabled here, and PlayerDidUndo clears it again.
		canUndo = true;
	}

	public IEnumerator UndoMove()
	{
		yield return new WaitForSeconds(2f);

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);

		Singleton<cHud>.Instance.UndoMove();
	}

	public void PlayerDidUndo()
	{
		// For example, the first undo makes the count 1, which enables hints and shows
		// findTheCheckmateMove. The second makes it 2, which adds the hint circle and letsUseHint.
		undoCount++;

		if(undoCount >= 1)
		{
			tutorialView.EnableHintsButton(true);
		}

		tutorialView.DisableUndoButton();

		canUndo = false;

		tutorialView.StopUndoAnimation();

		if(undoCount >= 2)
		{
			tutorialView.EnableAnimatedCicleOnHint();
			
			tutorialView.ShowGeneralText(tutorialView.letsUseHint, 0.5f);
		}
		else
		{
			tutorialView.ShowGeneralText(tutorialView.findTheCheckmateMove, 0.5f);
		}
	}

	public void PlayerUseHint()
	{
		tutorialView.StopHintsAnimation();
		tutorialView.HideGeneralText();
	}

	public bool CanUndo()
	{
		return canUndo;
	}

	public void PlayerDidRightMove()
	{
		tutorialView.PlayerDidMove();
	}

	public void DisableWelcomeObject()
	{
		tutorialView.DisableWelcomeObject();
	}

	public void ThreeSecondMoveAnimationCompleted()
	{
		hud.gameHudRefs.player.gameObject.SetActive(true);
	}

	public void ThreeSecondColliderClicked()
	{
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.YourTurnSfx);

		hud.AddBlurText("YOUR TURN", 1f);

		tutorialView.StartPlayerTimer();
	}

	public void GameMode3DClicked()
	{
		// The explanatory text appears only when the mode actually changes; clicking the current
		// mode just replays the sound and the glow.
		if (!Singleton<cMasterPrefs>.Instance.GameMode3D) {
			tutorialView.ShowGeneralText(tutorialView.gameMode3DSelect, 0f);
		}

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);

		tutorialView.ToggleViewModeButtonGlow(true);

		Singleton<cMasterPrefs>.Instance.GameMode3D = true;

		Singleton<cGame>.Instance.Change2D3DConvertion(true);
	}

	public void GameMode2DClicked()
	{
		if (Singleton<cMasterPrefs>.Instance.GameMode3D) {
			tutorialView.ShowGeneralText(tutorialView.gameMode2DSelect, 0f);
		}

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonPressSfx);

		Singleton<cMasterPrefs>.Instance.GameMode3D = false;

		tutorialView.ToggleViewModeButtonGlow(false);

		Singleton<cGame>.Instance.Change2D3DConvertion(true);
	}

	public void GameModeOkButtonClicked()
	{
		tutorialView.DisableChooseLayout();
	}

	public void ChooseLayoutDisableAnimationCompleted()
	{
		Singleton<cGame>.Instance.PlayerGameLoaded();
	}

	public void Checkmate()
	{
		tutorialView.StopUndoAnimation();
		tutorialView.StopHintsAnimation();
		tutorialView.DisableAnimatedCircleOnHint();

		tutorialView.ShowGeneralText("Well Done!!!", 0f);

		// Completion is saved here, before the checkmate animation ends, so a later Open leaves
		// tutorial mode off.
		Singleton<cMasterPrefs>.Instance.IsTutorialCompleted = true;

		tutorialView.DeactivateActivateThreeSecondsToMoveObject();
	}

	public void ShowInvalidMoveText()
	{
	}

	public void CheckmateAnimationCompleted()
	{
		// The view stack is cleared before the game ends, so no dialog remains over the completion
		// screen.
		Singleton<cViewStack>.Instance.CleanStack();

		Singleton<cGame>.Instance.EndGame();
		tutorialView.DisableEverythingExceptTutorialObject();
		tutorialView.ActivateTutorialCompletedObject();
	}

	public void TutorialCompleted()
	{
		// Close clears isTutorialMode before the game state runs, so later code sees normal mode.
		Close();

		Singleton<cViewStack>.Instance.CleanStack();

		Singleton<cGame>.Instance.ExecuteGameState();

		Singleton<cMainHud>.Instance.ActiveMainHud();

		Singleton<cGame>.Instance.LoadRespectiveGameobject(GameState.RoomSelection);
	}

	public void AnimationCompleted()
	{
		// Does nothing unless CallBack has been assigned.
		if(CallBack != null)
		{
			CallBack();
		}
	}

	public void Close()
	{
		isTutorialMode = false;
		tutorialView.Close();
	}
}
