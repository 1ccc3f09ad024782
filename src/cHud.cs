/*
 * Runs the in-game chess HUD: it keeps both clocks, the captured-piece tallies and the hint and
 * undo gates, and passes every visual change to a cHudView it creates. Open must run before
 * anything that touches the view, since it creates that view, caches the selected room and
 * subscribes to cFacebook events. Close stops the review countdown, removes those listeners and
 * closes the view. A coroutine ticks every 0.05 s and charges the side to move, first from its
 * per-move allowance and then from its game clock; when a game clock falls to about zero it calls
 * cGame.TimeOver. Scenario rooms first run a one-second review countdown.
 */
using System.Collections;
using UnityEngine;

public class cHud : Singleton<cHud>
{
    /// <summary>
    /// Per-move allowance in seconds. The 5 only applies until SetPlayerTimes or SetOpponentTimes
    /// replaces it with the chess set's base plus extra move time.
    /// </summary>
    int maxPlayerMoveTime = 5;
    int maxOpponentMoveTime = 5;

    /// <summary>
    /// Used both as the coroutine wait and as the amount subtracted per tick, so the clocks count
    /// down at roughly real time.
    /// </summary>
    float kCoroutineTimeInterval = 0.05f;
    /// <summary>
    /// Remaining seconds, held as floats so the 0.05 s ticks can accumulate between whole-second
    /// display updates.
    /// </summary>
    public float playerGameTime;
    public float playerMoveTime;
    public float opponentGameTime;
    public float opponentMoveTime;

    public Coroutine timerCoroutine;
    public Coroutine reviewTimerCoroutine;
    /// <summary>
    /// Stops StartGameTimer from launching a second timer coroutine, and stops StopTimer from
    /// calling StopCoroutine when no timer has started.
    /// </summary>
    bool isTimerOn;

    public cHudView hudViewInstance;
    mRoom currentRoom;
    public int reviewTimeLeft;

    /// <summary>
    /// Indexed by the absolute piece code, so codes must lie between -5 and 5. GetPoints scores
    /// slots 1 to 5 and ignores slot 0.
    /// </summary>
    int[] playerDeadPieces = new int[6];
    int[] opponentDeadPieces = new int[6];

    public void Open()
    {
        // Close removes these listeners again, so Open and Close are meant to be used in pairs.
        cFacebook.Instance.playerFBDataReceived.AddListener(PlayerFBDataRecieved);
        cFacebook.Instance.opponentProfilePictureDownloaded.AddListener(OpponentProfilePictureDownloaded);
        currentRoom = cRoomSelection.Instance.GetSelectedRoom();
        isTimerOn = false;
        ResetDeadPiece();
        // The view must exist before the calls below, because each of them writes into it.
        hudViewInstance = new cHudView();
        hudViewInstance.Open();
        InitTimer();
        UpdateHintCount();
        UpdateUndoCount();
        SetRoomPeoperties();
    }

    public void HideMainGameHud()
    {
        hudViewInstance.gameHudRefs.gameObject.SetActive(false);
    }

    public void ShowMainGameHud()
    {
        hudViewInstance.gameHudRefs.gameObject.SetActive(true);
    }

    void ResetDeadPiece()
    {
        playerDeadPieces = new int[6];
        opponentDeadPieces = new int[6];
    }

    public void PlayerFBDataRecieved()
    {
        hudViewInstance.LoadPlayerData();
    }

    public void OpponentProfilePictureDownloaded()
    {
        hudViewInstance.LoadOpponentProfilePicture();
    }

    void InitTimer()
    {
        SetPlayerTimes();
        SetOpponentTimes();

        // The cast truncates, so 299.9 s shows as 04:59.
        SetPlayerGameTime((int)playerGameTime);
        SetOpponentGameTime((int)opponentGameTime);
    }

    public void Initialize()
    {

    }

    public void CheckForGameMode()
    {
        HideGameStatus();
        // Scenario rooms start the review countdown and show its widget instead of starting the
        // game here. Every other room starts play straight away.
        if (currentRoom.GamePlayModeType == GameModeType.Scenario)
        {
            reviewTimeLeft = currentRoom.InitialReviewTime;
            reviewTimerCoroutine = StartCoroutine(StartReviewTimeCountDown());
            hudViewInstance.SetReviewTimeObject(true);
        }
        else
        {
            cGame.Instance.StartGame();
        }
    }

    public void StopReviewTimer()
    {
        // The null check lets Close call this when no countdown has been started.
        if (reviewTimerCoroutine != null)
        {
            StopCoroutine(reviewTimerCoroutine);
            reviewTimerCoroutine = null;
        }
    }

    public void GameStart()
    {
        // The turn indicator shows the player's turn when they hold white. In tutorial mode the
        // game clock is never started.
        SetTurn(cGame.Instance.isPlayerOwnWhite);
        if (!cTutorial.Instance.isTutorialMode)
        {
            StartGameTimer();
        }
    }

    public void ShowOpponentReconnectingStatus()
    {
        hudViewInstance.ShowOpponentReconnectingStatus();
    }

    public void ShowGameStatus(string status)
    {
        hudViewInstance.ShowGameStatus(status);
    }

    public void HideGameStatus()
    {
        hudViewInstance.HideGameStatus();
    }

    public void Close()
    {
        StopReviewTimer();
        cFacebook.Instance.playerFBDataReceived.RemoveListener(PlayerFBDataRecieved);
        cFacebook.Instance.opponentProfilePictureDownloaded.RemoveListener(OpponentProfilePictureDownloaded);
        hudViewInstance.Close();
    }

    public void StartGameTimer()
    {
        if (!isTimerOn)
        {
            timerCoroutine = StartCoroutine(StartTimer());
            isTimerOn = true;
        }
    }

    public void StopTimer()
    {
        if (isTimerOn)
        {
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;
            isTimerOn = false;
        }
    }

    /// <summary>
    /// Overwrites the local opponent clock with the value received and redraws it. The opponent's
    /// move allowance is left as it is.
    /// </summary>
    public void SyncOpponentGameTime(int timeLeft)
    {
        opponentGameTime = timeLeft;
        SetOpponentGameTime(timeLeft);
    }

    public void StartChessGame()
    {
        cGame.Instance.StartGame();
    }

    /// <summary>
    /// Resets the stored values only and makes no view call. The game-clock labels change only when
    /// a later tick redraws them.
    /// </summary>
    public void ResetGameTimers()
    {
        SetPlayerTimes();
        SetOpponentTimes();
    }

    void SetPlayerTimes()
    {
        mRoom room = cRoomSelection.Instance.GetSelectedRoom();
        playerGameTime = room.BaseTime;

        // The player's allowance comes from their own chess set. SetOpponentTimes uses the
        // opponent's ChessSetID instead.
        maxPlayerMoveTime = cChessSet.Instance.GetBaseMoveTime() + cChessSet.Instance.GetExtraMoveTime();
        playerMoveTime = maxPlayerMoveTime;
    }

    void SetOpponentTimes()
    {
        mRoom room = cRoomSelection.Instance.GetSelectedRoom();

        opponentGameTime = room.BaseTime;
        int chessSetID = cPlayer.Instance.opponent.ChessSetID;

        maxOpponentMoveTime = cChessSet.Instance.GetBaseMoveTime(chessSetID) + cChessSet.Instance.GetExtraMoveTime(chessSetID);
        opponentMoveTime = maxOpponentMoveTime;
    }

    void SetPlayerGameTime(int timeLeft)
    {
        hudViewInstance.SetPlayerGameTime(ConvertTime(timeLeft));

        // Above 15 s the scale animation is checked. At 15 s or less, StartTimer shows the time
        // indicator instead.
        if (timeLeft > 15)
        {
            hudViewInstance.CheckPlayerTimerScaleAnimation(timeLeft);
        }
    }

    void SetPlayerMoveTime(float fillAmount)
    {
        hudViewInstance.SetPlayerMoveTime(fillAmount);
    }

    void SetPlayerExtraMoveTime(int timeLeft, bool isTimeFinished)
    {
        // Adding one makes the display round up: with 2.3 s left the cast gives 2, which shows as
        // 00:03.
        hudViewInstance.SetPlayerExtraMoveTime(ConvertTime(timeLeft + 1), isTimeFinished);
    }

    void SetOpponentGameTime(int timeLeft)
    {
        hudViewInstance.SetOpponentGameTime(ConvertTime(timeLeft));
    }

    void SetOpponentMoveTime(float fillAmount)
    {
        hudViewInstance.SetOpponentMoveTime(fillAmount);
    }

    void SetOpponentExtraMoveTime(int timeLeft, bool isTimeFinished)
    {
        hudViewInstance.SetOpponentExtraMoveTime(ConvertTime(timeLeft + 1), isTimeFinished);
    }

    IEnumerator StartTimer()
    {
        // The loop ends once either game clock goes negative.
        while (playerGameTime >= 0 && opponentGameTime >= 0)
        {
            yield return new WaitForSeconds(kCoroutineTimeInterval);

            // While the board is still animating, ticks pass without taking time from either side.
            if (cGame.Instance.chessBoard.IsAnimationComplete)
            {
                // The test uses 0.1 rather than zero because repeated 0.05 float subtractions
                // rarely land exactly on zero. The player's clock is checked first, so it wins any
                // tie.
                if (playerGameTime <= 0.1)
                {
                    StopTimer();
                    cGame.Instance.TimeOver(true);
                }
                else if (opponentGameTime <= 0.1)
                {
                    StopTimer();
                    cGame.Instance.TimeOver(false);
                }
                else if (cGame.Instance.chessBoard.playerMove)
                {
                    // The opponent's allowance is below its maximum only after the opponent's own
                    // turn. It is refilled once here, when the turn passes to the player, and its
                    // bar is redrawn.
                    if (opponentMoveTime < maxOpponentMoveTime)
                    {
                        opponentMoveTime = maxOpponentMoveTime;
                        SetOpponentMoveTime(FillAmount(opponentMoveTime, maxOpponentMoveTime));
                        SetOpponentExtraMoveTime((int)opponentMoveTime, true);
                    }

                    // The game clock is charged only after the move allowance is used up. The
                    // label shows the truncated seconds before each subtraction.
                    if (playerMoveTime <= 0)
                    {
                        int localTime = (int)playerGameTime;
                        SetPlayerGameTime(localTime);
                        // In the last 15 seconds the countdown indicator is shown each tick.
                        if (localTime <= 15)
                        {
                            hudViewInstance.ShowTimeIndicator(localTime);
                        }
                        playerGameTime -= kCoroutineTimeInterval;
                    }
                    else
                    {
                        // Example: with a maximum of 5 and 2.5 s left, the bar fill is 0.5. The
                        // finished flag becomes true on the tick that reaches zero or below.
                        playerMoveTime -= kCoroutineTimeInterval;
                        SetPlayerMoveTime(FillAmount(playerMoveTime, maxPlayerMoveTime));
                        SetPlayerExtraMoveTime((int)playerMoveTime, playerMoveTime <= 0);
                    }
                }
                else
                {
                    // Mirrors the player branch for the opponent's turn, but without the 15-second
                    // indicator.
                    if (playerMoveTime < maxPlayerMoveTime)
                    {
                        playerMoveTime = maxPlayerMoveTime;
                        SetPlayerMoveTime(FillAmount(playerMoveTime, maxPlayerMoveTime));
                        SetPlayerExtraMoveTime((int)playerMoveTime, true);
                    }

                    if (opponentMoveTime <= 0)
                    {
                        SetOpponentGameTime((int)opponentGameTime);
                        opponentGameTime -= kCoroutineTimeInterval;
                    }
                    else
                    {
                        opponentMoveTime -= kCoroutineTimeInterval;
                        SetOpponentMoveTime(FillAmount(opponentMoveTime, maxOpponentMoveTime));
                        SetOpponentExtraMoveTime((int)opponentMoveTime, opponentMoveTime <= 0);
                    }
                }
            }
        }
    }

    public void ReducePlayerTime(int timePassed)
    {
    }

    public void SetTurn(bool isYourTurn)
    {
        hudViewInstance.SetTurn(isYourTurn);
    }

    /// <summary>
    /// Outside tutorial mode an undo banner is shown. The turn indicator is then updated two
    /// seconds later by the coroutine below.
    /// </summary>
    public void SetUndoMove(bool isYourTurn)
    {
        //Show Undo Text
        if (!cTutorial.Instance.isTutorialMode)
        {
            hudViewInstance.AddBlurText("UNDO MOVE!", 1, false);
        }
        StartCoroutine(SetTurnCoroutine(isYourTurn));
    }

    IEnumerator SetTurnCoroutine(bool isYourTurn)
    {
        //Wait For Sometime
        yield return new WaitForSeconds(2.0f);

        SetTurn(isYourTurn);
    }

    public void ResignGame()
    {
        ShowResignDialog();
    }

    void ShowResignDialog()
    {
        if (cGame.Instance.gameState == GameState.GamePlay || cGame.Instance.gameState == GameState.PreGamePlay)
        {
            cCommonDialog.Instance.ShowConfirmationDialog("Resign?", "Are You Sure?", YesBtnPressed, NoBtnPressed);
        }
    }

    /// <summary>
    /// The resign path ends the game, records a loss of type Disconnected and then shows the result
    /// screen.
    /// </summary>
    public void YesBtnPressed()
    {
        cGame.Instance.EndGame();
        cGame.Instance.matchResult = MatchResult.PlayerLost;
        cGame.Instance.matchResultType = MatchResultType.Disconnected;
        cMatchMaking.Instance.ShowResult();
    }

    public void NoBtnPressed()
    {
    }

    public void Hint()
    {
        // Outside tutorial mode the hint is refused when the count is zero or less. In tutorial
        // mode there is no count check; the tutorial is told that a hint was used. The count is
        // not decremented here.
        if (!cTutorial.Instance.isTutorialMode)
        {
            if (cChessSet.Instance.GetHintCount() <= 0)
            {
                AddFloatingText("No More Hints", true);
                return;
            }
        }
        else
        {
            cTutorial.Instance.PlayerUseHint();
        }

        cGame.Instance.ShowHint();
    }

    public void UpdateHintCount()
    {
        hudViewInstance.UpdateHintCount(cChessSet.Instance.GetHintCount());
    }

    public void SetRoomPeoperties()
    {
        // Only hides the buttons; nothing in this class shows them again.
        if (!currentRoom.isHintAllowed)
        {
            hudViewInstance.HideHint();
        }
        if (!currentRoom.isUndoAllowed)
        {
            hudViewInstance.HideUndo();
        }
    }

    public void ShowNoHintDialog()
    {
        cCommonDialog.Instance.Show("Error Hint", "You Dont have any more Hint Available for this game", DialogButtonType.Ok, HintDialogClose);
    }

    public void ShowNoUndoDialog()
    {
        cCommonDialog.Instance.Show("Error Undo", "You Dont have any more Undo Available for this game", DialogButtonType.Ok, UndoDialogClose);
    }

    public void UpdateUndoCount()
    {
        hudViewInstance.UpdateUndoCount(cChessSet.Instance.GetUndoCount());
    }

    public void HintDialogClose()
    {
    }

    public void UndoDialogClose()
    {
    }

    /// <summary>
    /// The checks run in this order: the player can move, the room allows undo, undos remain, and
    /// there is a move to revert. The first check that fails returns, and all but the first also
    /// show a floating message. In tutorial mode only the tutorial's CanUndo gate applies.
    /// </summary>
    public void UndoMove()
    {
        if (!cTutorial.Instance.isTutorialMode)
        {
            if (!cGame.Instance.chessBoard.PlayerCanMove)
            {
                return;
            }

            if(!currentRoom.isUndoAllowed)
            {
                AddFloatingText("Undos Not Allowed", true);
                return;
            }

            if (cChessSet.Instance.GetUndoCount() <= 0)
            {
                AddFloatingText("No More Undos", true);
                return;
            }

            if (!cGame.Instance.chessBoard.CanRevertLastMove())
            {
                cHud.Instance.AddFloatingText("Nothing To Undo!", true);
                return;
            }
        }
        else
        {
            if (!cTutorial.Instance.CanUndo())
            {
                return;
            }

            cTutorial.Instance.PlayerDidUndo();
        }

        cGame.Instance.RevertLastMove();
    }

    public void OpponentStateChanged(GameConnectionState opponentState)
    {
    }

    public void PlayerStateChanged(GameConnectionState playerState)
    {
    }

    /// <summary>
    /// Example: 125 s gives 2 minutes and 5 seconds, which becomes "02:05". The minutes are padded
    /// but not capped, so 6000 s shows as "100:00".
    /// </summary>
    public string ConvertTime(int timeLeft)
    {
        int minutes = timeLeft / 60;
        int seconds = timeLeft % 60;

        string timeString = minutes.ToString();

        if (minutes < 10)
        {
            timeString = "0" + timeString;
        }
        if (seconds < 10)
        {
            timeString = timeString + ":0" + seconds;
        }
        else
        {
            timeString = timeString + ":" + seconds;
        }

        return timeString;
    }

    float FillAmount(float turnTimeLeft, float maxTurnTime)
    {
        // This is float division, so a zero maximum gives infinity or NaN instead of throwing.
        return turnTimeLeft / maxTurnTime;
    }

    public void SetPlayerDeadPiece(int piece, bool isPlayerOwnWhite)
    {
        // The absolute value lets the negative and positive codes for the same piece share one
        // slot; -5 and 5 both count in slot 5.
        piece = Mathf.Abs(piece);
        playerDeadPieces[piece] = playerDeadPieces[piece] + 1;
        hudViewInstance.SetPlayerDeadPiece(piece, playerDeadPieces[piece], isPlayerOwnWhite);
    }

    public void SetOpponentDeadPiece(int piece, bool isPlayerOwnWhite)
    {
        piece = Mathf.Abs(piece);
        opponentDeadPieces[piece] = opponentDeadPieces[piece] + 1;
        // The opponent's pieces are drawn with the colour flag inverted.
        hudViewInstance.SetOpponentDeadPiece(piece, opponentDeadPieces[piece], !isPlayerOwnWhite);
    }

    public void ResetPlayerDeadPiece()
    {
        // Replaces the tally and pushes a zero count to each of the six slots in the view.
        playerDeadPieces = new int[6];
        for (int i = 0; i < playerDeadPieces.Length; i++)
        {
            hudViewInstance.SetPlayerDeadPiece(i, 0, cGame.Instance.isPlayerOwnWhite);
        }
    }

    public void ResetOpponentDeadPiece()
    {
        opponentDeadPieces = new int[6];
        for (int i = 0; i < opponentDeadPieces.Length; i++)
        {
            hudViewInstance.SetOpponentDeadPiece(i, 0, !cGame.Instance.isPlayerOwnWhite);
        }
    }

    public int GetPoints(bool isPlayerPoints)
    {
        // Scores the pieces in playerDeadPieces when isPlayerPoints is true, and
        // opponentDeadPieces otherwise.
        int[] deadPieces = opponentDeadPieces;

        if (isPlayerPoints)
        {
            deadPieces = playerDeadPieces;
        }

        int points = 0;
        // Slot weights are 1, 5, 3, 3 and 9. Example: two pieces in slot 1 and one in slot 5 give
        // 2 + 9 = 11.
        for (int i = 1; i < deadPieces.Length; i++)
        {
            switch (i)
            {
                case 1:
                    points += 1 * deadPieces[i];
                    break;
                case 2:
                    points += 5 * deadPieces[i];
                    break;
                case 3:
                    points += 3 * deadPieces[i];
                    break;
                case 4:
                    points += 3 * deadPieces[i];
                    break;
                case 5:
                    points += 9 * deadPieces[i];
                    break;
                default:
                    break;
            }
        }
        return points;
    }

    public float GetPlayerGameTime()
    {
        return playerGameTime;
    }

    public float GetOpponentGameTime()
    {
        return opponentGameTime;
    }

    #region Other Functions

    public void ShowReconnectingDialog()
    {
        // The reconnecting dialog is not shown in tutorial mode, but hiding it is unconditional.
        if (!cTutorial.Instance.isTutorialMode)
        {
            hudViewInstance.ShowReconnectingDialog();
        }
    }

    public void HideReconnectingDialog()
    {
        hudViewInstance.HideReconnectingDialog();
    }

    public void PlayInitialAnimation()
    {
        if (cTutorial.Instance.isTutorialMode)
        {
            hudViewInstance.PlayInitialAnimationInTutorial();
        }
        else
        {
            hudViewInstance.PlayInitialAnimation();
        }
    }

    public void AnimationsCompleted()
    {
        // Tells cGame that the player's game has loaded once the HUD intro animations finish.
        cGame.Instance.PlayerGameLoaded();
    }

    public void AddFloatingText(string floatingText, bool destroyAfterComplete = true)
    {
        hudViewInstance.AddFloatingText(floatingText, destroyAfterComplete);
    }

    public void AddFloatingPoints(string floatingText, Vector3 position)
    {
        hudViewInstance.AddFloatingPoints(floatingText, position);
    }

    public void AddBlurText(string blurText,float waitForSec = 1, bool darkBG = false)
    {
        hudViewInstance.AddBlurText(blurText, waitForSec, darkBG);
    }

    public void RemoveBlurText()
    {
        hudViewInstance.RemoveBlurText();
    }

    public IEnumerator StartReviewTimeCountDown()
    {
        // Runs until the value reaches -1. With an initial value of 3 it shows 2, then 1, then 0
        // with the "GAME START!" banner, then -1, and stops. With an initial value of 0 the banner
        // never appears.
        while (reviewTimeLeft > -1)
        {
            yield return new WaitForSeconds(1.0f);
            reviewTimeLeft--;
            if(reviewTimeLeft == 0)
            {
                hudViewInstance.AddBlurText("GAME START!", 1, false);
            }
            hudViewInstance.SetReviewTime(reviewTimeLeft);
        }
    }

    #endregion

    #region Chat Functions

    public void ShowChatMessages()
    {
        hudViewInstance.ShowChatMessages();
    }

    public void HideChatMessages()
    {
        hudViewInstance.HideChatMessages();
    }

    public void ShowPlayerChatMessage(string chatMessage)
    {
        // The player's own message closes the chat list, is shown locally, and is then sent
        // through cGame.
        HideChatMessages();
        hudViewInstance.ShowPlayerChatMessage(chatMessage);
        cGame.Instance.SendPlayerChatMessage(chatMessage);
    }

    public void ShowOpponentChatMessage(string chatMessage)
    {
        // Opponent messages are dropped while the IgnoreChat preference is set.
        if (!cMasterPrefs.Instance.IgnoreChat)
        {
            hudViewInstance.ShowOpponentChatMessage(chatMessage);
        }
    }

    #endregion
}
