/*
 * Builds and drives the in-game chess HUD: player and opponent panels, turn timers, captured
 * pieces, chat, reconnect notices and short animated text overlays. Open creates the HUD view,
 * then moves its panels off screen, sets the room header and fills in player, opponent and chat
 * data. After that, outside callers push updates through the public setters, and most visual
 * changes run as DOTween sequences. Each reusable overlay keeps its own sequence field, and a new
 * request kills the sequence still running. The two connection flags are shared with two
 * coroutines run on the cHud instance; both coroutines loop while either flag is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class cHudView : Singleton<cHudView>
{
    //Gamehud prefab gameobject ref
    public rHud gameHudRefs;

    /// <summary>
    /// True means the reconnect notice for that side is not showing. ShowReconnectingDialog clears
    /// a flag once per disconnect, and both coroutines keep running while either flag is false.
    /// </summary>
    bool isPlayerConnected = true;
    bool isOpponentConnected = true;

    /// <summary>
    /// Cached in Open and used for each side's base and extra move times and for the hint count.
    /// </summary>
    cChessSet chessSetInstance;
    GameObject hud;

    /// <summary>
    /// These coroutines are started and stopped on the cHud instance, so the handles are kept here
    /// so they can be stopped by Close and by the reconnect methods.
    /// </summary>
    Coroutine reconnectingCoroutine;
    Coroutine remainingTimeCoroutine;

    cGame gameInstance;


    /// <summary>
    /// The player's game time in whole seconds, recorded by SetTurn when the player's turn starts.
    /// CheckPlayerTimerScaleAnimation subtracts the current time from it to get the seconds used in
    /// this turn.
    /// </summary>
    int playerTimeAnimationFactor;

    List<Text> floatingTextList;

    public cHudView()
    {
    }

    #region Public Method.

    /// <summary>
    /// Must run before any other public method, because every other member reads gameHudRefs or
    /// gameInstance, and both are assigned here.
    /// </summary>
    public void Open()
    {
        gameInstance = cGame.Instance;

        // The HUD is created through the view stack as a full-screen view on the lower layer, with
        // cHud's ResignGame handed to it. Close later pops this same object.
        hud = cViewStack.Instance.CreateView("GameHud",
            Singleton<cHud>.Instance.ResignGame,
            ViewScreenType.FullScreenMenu, Layer.Lower, false);

        gameHudRefs = hud.GetComponent<rHud>();
        chessSetInstance = cChessSet.Instance;

        // SetPositionsBeforeAnimation must come first, because it also records the default
        // position of the time-decrease text, which ActivateTimeDecreaseFactor resets to on every
        // tick.
        SetPositionsBeforeAnimation();
        SetupHeader();

        LoadData();

        gameHudRefs.undoText.text = "UNDO";
        gameHudRefs.hintText.text = "HINT";
        gameHudRefs.chatText.text = "CHAT";
        gameHudRefs.resignText.text = "RESIGN";
    }

    public void Close()
    {
        // Setting both flags makes the while loops in the reconnect coroutines end.
        isPlayerConnected = true;
        isOpponentConnected = true;

        if (reconnectingCoroutine != null)
        {
            Singleton<cHud>.Instance.StopCoroutine(reconnectingCoroutine);
        }

        GameObject.Destroy(gameHudRefs.gameObject);

        cViewStack.Instance.PopView(hud);
    }

    #endregion Public Method.

    #region Data Setup.
    //Load All Data Related To GameHud.
    void LoadData()
    {
        LoadPlayerData();
        LoadOpponentData();
        LoadChatData();

        // The bet prize is shown as a plain number with no formatting.
        gameHudRefs.betAmount.text = cPlayer.Instance.GetBetPrize().ToString();
    }

    //Load player chatPack correspoding to id
    public void LoadChatData()
    {
        // The prefab holds one chat button. The first message reuses it and each later message
        // gets a new copy, so the template is never left as an extra empty button.
        bool isFirst = true;
        int messagesCount = 0;
        foreach (var chatPack in cEconomyReader.Instance.ChatPackList)
        {
            // A pack is listed if it is free (price 0) or its ID is among the purchased packs.
            // Every message of a listed pack becomes one button.
            if (chatPack.Price == 0 || cMasterPrefs.Instance.PurchasedChatPacks.Contains(chatPack.ChatPackID))
            {
                for (int i = 0; i < chatPack.Messages.Length; i++)
                {
                    messagesCount++;
                    GameObject message = null;

                    if (isFirst)
                    {
                        message = gameHudRefs.chatMessageObject;
                        isFirst = false;
                    }
                    else
                    {
                        message = (GameObject)GameObject.Instantiate(gameHudRefs.chatMessageObject);
                    }
                    message.GetComponent<rChatMessage>().chatMessageText.text = chatPack.Messages[i];
                    message.GetComponent<eChatMessage>().chatMessage = chatPack.Messages[i];
                    // Each button is placed under the scroll content and its scale reset to one,
                    // so copies match the template's size.
                    message.transform.parent = gameHudRefs.chatContentContainer.transform;
                    message.transform.localScale = Vector3.one;
                }
            }
        }

        // The dialog is laid out for seven buttons. With fewer, the missing rows are cut from the
        // scroller, the scrollbar and the dialog together. For example, 4 messages remove 46 × 3 =
        // 138 units from each height. With 7 or more nothing changes and the list scrolls.
        if (messagesCount <= 6)
        {
            //46 is one button's height and whole scrollContent is 7 button's height, so left button's height should be removed
            float removeHeight = 46 * (7 - messagesCount);
            gameHudRefs.chatScrollerRect.sizeDelta = new Vector2(gameHudRefs.chatScrollerRect.sizeDelta.x, gameHudRefs.chatScrollerRect.sizeDelta.y - removeHeight);
            gameHudRefs.chatScrollBarRect.sizeDelta = new Vector2(gameHudRefs.chatScrollBarRect.sizeDelta.x, gameHudRefs.chatScrollBarRect.sizeDelta.y - removeHeight);
            gameHudRefs.chatDialogRect.sizeDelta = new Vector2(gameHudRefs.chatDialogRect.sizeDelta.x, gameHudRefs.chatDialogRect.sizeDelta.y - removeHeight);
        }
    }

    //Load player data like Name,Trophies and Picture if Available
    public void LoadPlayerData()
    {
        // Fills the local player's panel. Fields with no data, such as a missing picture, keep
        // what the prefab shows.
        mPlayer localPlayer = cPlayer.Instance.player;

        gameHudRefs.playerName.text = localPlayer.Name;
        if (cTutorial.Instance.isTutorialMode)
        {
            gameHudRefs.tutorialPlayerName.text = cTutorial.Instance.tutorialPlayerName;
        }

        gameHudRefs.playerTrophies.text = localPlayer.Trophies.ToString();

        // The bonus timer only shows when the equipped chess set grants extra move time. Its text
        // is the base and extra times added together, so a base of 30 and an extra of 10 are
        // passed to ConvertTime as 40. The turn fill is then tinted green.
        if (chessSetInstance.GetExtraMoveTime() > 0)
        {
            gameHudRefs.playerBonusTimer.SetActive(true);
            gameHudRefs.playerBonusTime.text = Singleton<cHud>.Instance.ConvertTime(chessSetInstance.GetExtraMoveTime() + chessSetInstance.GetBaseMoveTime());
            gameHudRefs.PlayerTurnTimeLeft.color = Color.green;
        }

        // GetPoints(true) gives the local player's points and GetPoints(false) the opponent's. The
        // dead-piece setters rewrite the same text later.
        gameHudRefs.playerPoints.text = "Points:" + Singleton<cHud>.Instance.GetPoints(true);

        if (localPlayer.Picture != null)
        {
            gameHudRefs.playerProfileImage.texture = localPlayer.Picture;
        }
    }

    /// <summary>
    /// Same layout as the player's panel, but the move times are looked up by the opponent's chess
    /// set ID, not the local player's set.
    /// </summary>
    void LoadOpponentData()
    {
        mPlayer opponent = cPlayer.Instance.opponent;

        gameHudRefs.opponentName.text = opponent.Name;

        // In tutorial mode the trainer panel copies the opponent's name and picture, since the
        // normal panels are hidden then.
        if (cTutorial.Instance.isTutorialMode)
        {
            gameHudRefs.trainerName.text = opponent.Name;
            gameHudRefs.trainerProfileImage.texture = cPlayer.Instance.opponent.Picture;
        }

        gameHudRefs.opponentTrophies.text = opponent.Trophies.ToString();

        int opponentChessSetID = cPlayer.Instance.opponent.ChessSetID;

        if (chessSetInstance.GetExtraMoveTime(opponentChessSetID) > 0)
        {
            gameHudRefs.opponentBonusTimer.SetActive(true);
            gameHudRefs.opponentBonusTime.text = Singleton<cHud>.Instance.ConvertTime(chessSetInstance.GetExtraMoveTime(opponentChessSetID) + chessSetInstance.GetBaseMoveTime(opponentChessSetID));
            gameHudRefs.opponentTurnTimeLeft.color = Color.green;
        }

        gameHudRefs.opponentPoints.text = "Points:" + Singleton<cHud>.Instance.GetPoints(false);

        // The picture is loaded through a public method so it can be applied again once the
        // opponent's image arrives after the game has started.
        LoadOpponentProfilePicture();
    }

    //Load Opponent Profile Picture If It is There.Not At Game Start But After That.
    public void LoadOpponentProfilePicture()
    {
        // An online picture wins. In offline mode the matchmaking opponent's picture is used
        // instead. Otherwise the image is left unchanged.
        if (cPlayer.Instance.opponent.Picture != null)
        {
            gameHudRefs.opponentProfileImage.texture = cPlayer.Instance.opponent.Picture;
        }
        else if (gameInstance.isOfflineMode)
        {
            gameHudRefs.opponentProfileImage.texture = cMatchMaking.Instance.GetCurrentOpponentProfilePicture();
        }
    }

    #endregion Data Setup.
	
    #region Gameplay UI Setup.
    //Change Color Of Profile Image According To Turn.
    public void SetTurn(bool isPlayerTurn)
    {
        // Lets the first timer or indicator value of the new turn through.
        lastHandledSecond = -1;
        // The side ending its turn is always greyed out first. Only outside tutorial mode does
        // this class light up the new side; in the tutorial, cTutorial takes over the turn.
        if (isPlayerTurn)
        {
            // Stores the time at the start of the turn, which later "-10" ticks and hint shakes
            // are measured from.
            playerTimeAnimationFactor = (int)Singleton<cHud>.Instance.playerGameTime;

            EndOpponentTurn();
            if (cTutorial.Instance.isTutorialMode)
            {
                SetPlayerTurnInTutorial();
            }
            else
            {
                cGameAudio.Instance.PlaySFX(kAudio.SFX.YourTurnSfx);
                SetPlayerTurn();
            }
        }
        else
        {
            // The opponent's turn also hides the offline countdown indicator and brings the vs
            // badge back.
            DeactiveTimeIndicator();
            EndPlayerTurn();

            if (cTutorial.Instance.isTutorialMode)
            {
                SetOpponentTurnInTutorial();
            }
            else
            {
                SetOpponentTurn();
            }
        }
    }

    void SetOpponentTurnInTutorial()
    {
        cTutorial.Instance.DoTrainerMove();
    }

    void SetPlayerTurnInTutorial()
    {
        cTutorial.Instance.PlayerTurn();
    }

    /// <summary>
    /// Lights the player's glow and turn timer, and restores the white profile background that
    /// EndPlayerTurn had turned grey.
    /// </summary>
    void SetPlayerTurn()
    {
        gameHudRefs.playerTurnGlow.gameObject.SetActive(true);

        gameHudRefs.PlayerTurnTimeLeft.gameObject.SetActive(true);
        gameHudRefs.playerProfileBg.color = new Color(1, 1, 1);

        if (chessSetInstance.GetExtraMoveTime() > 0)
        {
            gameHudRefs.playerBonusTimer.SetActive(true);
        }


        gameHudRefs.TurnIndicator.text = "Your Turn";
        // The turn banner pops in over 0.4 s, stays for 1 s and shrinks away over 0.4 s, so each
        // turn change shows it for 1.8 s.
        Sequence turnSequence = DOTween.Sequence();
        turnSequence
            .Append(gameHudRefs.TurnIndicator.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack))
            .AppendInterval(1f)
            .Append(gameHudRefs.TurnIndicator.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack))
            .Play();
    }

    /// <summary>
    /// Greys out the player's panel and hides its timer and bonus timer. SetPlayerTurn shows the
    /// bonus timer again only while the set grants extra time.
    /// </summary>
    void EndPlayerTurn()
    {
        gameHudRefs.playerTurnGlow.gameObject.SetActive(false);

        gameHudRefs.PlayerTurnTimeLeft.gameObject.SetActive(false);
        gameHudRefs.playerProfileBg.color = Color.gray;

        gameHudRefs.playerBonusTimer.SetActive(false);
    }

    void SetOpponentTurn()
    {
        gameHudRefs.opponentTurnGlow.gameObject.SetActive(true);

        gameHudRefs.opponentTurnTimeLeft.gameObject.SetActive(true);
        gameHudRefs.opponentProfileBg.color = new Color(1, 1, 1);

        // The bonus check uses the opponent's chess set ID, so each side's bonus timer depends on
        // its own set.
        int opponentChessSetID = cPlayer.Instance.opponent.ChessSetID;

        if (chessSetInstance.GetExtraMoveTime(opponentChessSetID) > 0)
        {
            gameHudRefs.opponentBonusTimer.SetActive(true);
        }

        gameHudRefs.TurnIndicator.text = "Opponent Turn";
        DOTween.Sequence()
            .Append(gameHudRefs.TurnIndicator.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack))
            .AppendInterval(1f)
            .Append(gameHudRefs.TurnIndicator.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack))
            .Play();
    }

    void EndOpponentTurn()
    {
        gameHudRefs.opponentTurnGlow.gameObject.SetActive(false);
        gameHudRefs.opponentTurnTimeLeft.gameObject.SetActive(false);
        gameHudRefs.opponentProfileBg.color = Color.gray;

        gameHudRefs.opponentBonusTimer.SetActive(false);
    }

    //set false in case of wont search again in online mode
    public void SetReviewTimeObject(bool isActive)
    {
        // The review countdown takes the vs badge's place: showing one hides the other. The start
        // value comes from cHud's reviewTimeLeft.
        gameHudRefs.reviewTimeText.text = Singleton<cHud>.Instance.reviewTimeLeft.ToString();
        gameHudRefs.reviewTimeObject.SetActive(isActive);
        gameHudRefs.vs.gameObject.SetActive(!isActive);
    }

    //Set Review Time Left.
    public void SetReviewTime(int timeLeft)
    {
        gameHudRefs.reviewTimeText.text = timeLeft.ToString();

        // When the countdown reaches 0, the countdown is hidden and cHud starts the match. A call
        // with any other value only updates the text.
        if (timeLeft == 0)
        {
            SetReviewTimeObject(false);

            Singleton<cHud>.Instance.StartChessGame();
        }
    }

    //Set Player Game Time.
    public void SetPlayerGameTime(string timeLeft)
    {
        gameHudRefs.playerGameTimeLeft.text = timeLeft;
    }

    int lastHandledSecond = -1;
    /// <summary>
    /// Handles the per-second effects of the player's clock. Elapsed seconds are
    /// playerTimeAnimationFactor minus timeLeft.
    /// </summary>
    public void CheckPlayerTimerScaleAnimation(int timeLeft)
    {
        // Several calls within the same second animate only once. SetTurn resets the field to -1,
        // so the first value of a new turn is always handled. ShowTimeIndicator uses the same
        // field.
        if (lastHandledSecond != timeLeft)
        {
            // Every 10 seconds used (10, 20, 30...), but not at 0, a tick plays outside the
            // tutorial and a "-10" label shows. For example, a turn starting at 300 triggers at
            // 290, 280, and so on.
            if ((playerTimeAnimationFactor - timeLeft) > 0 && (playerTimeAnimationFactor - timeLeft) % 10 == 0)
            {
                if (!cTutorial.Instance.isTutorialMode)
                {
                    cGameAudio.Instance.PlaySFX(kAudio.SFX.TickSfx);
                }
                ActivateTimeDecreaseFactor();

                // The clock text grows to 1.5× and back over 0.4 s while the "-10" label rises 20
                // units from its saved spot over 1.5 s. The label then fades out over 0.3 s.
                DOTween.Sequence()
                    .Append(gameHudRefs.playerGameTimeLeft.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.2f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
                    .Join(gameHudRefs.timeDecreaseFactor.transform.DOLocalMoveY(timeDecreaseFactorDefaultPos.y + 20, 1.5f))
                    .Append(gameHudRefs.timeDecreaseFactor.DOFade(0, 0.3f))
                    .Play();
            }
            // While hints remain, the hint button shakes every 5 seconds from 10 seconds used
            // onward (10, 15, 20...). At multiples of 10 it fires together with the tick.
            if ((cChessSet.Instance.GetHintCount() > 0) && (playerTimeAnimationFactor - timeLeft) > 9 && (playerTimeAnimationFactor - timeLeft) % 5 == 0)
            {
                Sequence hintSequence = DOTween.Sequence();
                // Seven swings of 0.2 s each (10° one way, 10° the other way, back to 0°) make a
                // 1.4 s shake.
                for (int i = 0; i < 7; i++)
                {
                    hintSequence.Append(gameHudRefs.hintBtn.transform.DORotate(Vector3.forward * 10, 0.05f).SetEase(Ease.Linear))
                        .Append(gameHudRefs.hintBtn.transform.DORotate(Vector3.back * 10, 0.10f).SetEase(Ease.Linear))
                        .Append(gameHudRefs.hintBtn.transform.DORotate(Vector3.forward * 0, 0.05f).SetEase(Ease.Linear));
                }
                hintSequence.Play();
            }
            lastHandledSecond = timeLeft;
        }
    }

    /// <summary>
    /// Saved by SetPositionsBeforeAnimation. Every "-10" pop starts from this spot, so a rise left
    /// unfinished never moves the next one.
    /// </summary>
    Vector3 timeDecreaseFactorDefaultPos;
    void ActivateTimeDecreaseFactor()
    {
        gameHudRefs.timeDecreaseFactor.gameObject.SetActive(true);
        gameHudRefs.timeDecreaseFactor.transform.localPosition = timeDecreaseFactorDefaultPos;

        gameHudRefs.timeDecreaseFactor.color = new Color(255, 0, 0, 1f);
        gameHudRefs.timeDecreaseFactor.text = "-10";
    }

    bool isTimeIndicatorActive = false;
    /// <summary>
    /// Shows the offline countdown at full size from zero over 0.5 s and shrinks the vs badge away
    /// at the same time. The flag makes ShowTimeIndicator run this only once per showing.
    /// </summary>
    void ActivateTimeIndicator()
    {
        isTimeIndicatorActive = true;
        gameHudRefs.timeIndicatorObject.localScale = Vector3.zero;
        gameHudRefs.timeIndicatorObject.gameObject.SetActive(true);

        //change time indicator and vs button
        DOTween.Sequence()
            .Append(gameHudRefs.timeIndicatorObject.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack))
            .Join(gameHudRefs.vs.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack))
            .Play();
    }

    /// <summary>
    /// Holds the running blur-text animation so AddBlurText and RemoveBlurText can kill it before
    /// starting a new one.
    /// </summary>
    DG.Tweening.Sequence blurTextSequence;
    /// <summary>
    /// Clears the flag so the next ShowTimeIndicator call opens the indicator again, and scales the
    /// vs badge back to full size.
    /// </summary>
    void DeactiveTimeIndicator()
    {
        isTimeIndicatorActive = false;
        gameHudRefs.timeIndicatorObject.gameObject.SetActive(false);
        DOTween.Sequence()
            .Append(gameHudRefs.timeIndicatorObject.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack))
            .Join(gameHudRefs.vs.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack))
            .Play();
    }

    //Show Count Time Indicator When Player Is Offline For 10 Seconds.
    public void ShowTimeIndicator(int timeLeft)
    {
        // The first call only opens the indicator and records the second, with no sound. Each
        // later call with a new second plays a ting and a 0.2 s pulse to 1.3×. The number itself
        // is updated on every call.
        if (!isTimeIndicatorActive)
        {
            ActivateTimeIndicator();
            // This writes the same field CheckPlayerTimerScaleAnimation uses, so the two share one
            // record of the last handled second.
            lastHandledSecond = timeLeft;
        }
        else
        {
            if (lastHandledSecond != timeLeft)
            {
                cGameAudio.Instance.PlaySFX(kAudio.SFX.TingSfx);
                DOTween.Sequence()
                    .Append(gameHudRefs.timeIndicatorObject.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
                    .Play();
                lastHandledSecond = timeLeft;
            }
        }

        gameHudRefs.timeIndicatorText.text = timeLeft.ToString();
    }

    //Set Opponent Game Time.
    public void SetOpponentGameTime(string timeLeft)
    {
        gameHudRefs.opponentGameTimeLeft.text = timeLeft;
    }

    //Fill Player Move Timer.
    public void SetPlayerMoveTime(float fillAmount)
    {
        gameHudRefs.PlayerTurnTimeLeft.fillAmount = fillAmount;
    }

    //Fill Opponent Move Timer.
    public void SetOpponentMoveTime(float fillAmount)
    {
        gameHudRefs.opponentTurnTimeLeft.fillAmount = fillAmount;
    }

    //Set Opponent Extra Time In HUD.
    public void SetOpponentExtraMoveTime(string timeLeft, bool isTimeFinished)
    {
        gameHudRefs.opponentBonusTime.text = timeLeft;

        if (isTimeFinished)
        {
            gameHudRefs.opponentBonusTimer.SetActive(false);
        }
    }

    //Set Player Extra Time In HUD.
    public void SetPlayerExtraMoveTime(string timeLeft, bool isTimeFinished)
    {
        gameHudRefs.playerBonusTime.text = timeLeft;

        if (isTimeFinished)
        {
            gameHudRefs.playerBonusTimer.SetActive(false);
        }
    }
    #endregion Gameplay UI Setup.

    #region Animation.
    //Play Header Animation According To Room.
    void SetupHeader()
    {
        // The selected room's ID is used directly as an index into the glow color, header and
        // header background arrays, so those arrays need an entry for every room ID.
        int roomIndex = cRoomSelection.Instance.GetSelectedRoom().ID;

        gameHudRefs.starHeaderGlowLeft.color = gameHudRefs.headerStarGlowColor[roomIndex];
        gameHudRefs.starHeaderGlowRight.color = gameHudRefs.headerStarGlowColor[roomIndex];

        gameHudRefs.topLeftHeader.sprite = gameHudRefs.headerSprites[roomIndex];
        gameHudRefs.topRightHeader.sprite = gameHudRefs.headerSprites[roomIndex];

        gameHudRefs.topLeftHeader.SetNativeSize();
        gameHudRefs.topRightHeader.SetNativeSize();

        gameHudRefs.topRightHeaderBG.sprite = gameHudRefs.headerBGSprites[roomIndex];
        gameHudRefs.topLeftHeaderBG.sprite = gameHudRefs.headerBGSprites[roomIndex];

        // The tutorial only swaps the room title to entry 0. The glow and header art set above
        // still follow the selected room.
        if (cTutorial.Instance.isTutorialMode)
        {
            roomIndex = 0;
        }

        gameHudRefs.roomTitle.sprite = gameHudRefs.roomHeaderTitle[roomIndex];
        gameHudRefs.roomTitle.SetNativeSize();


    }

    //Update player dead pieces view.
    //Fire update point text of player after piece update
    public void SetPlayerDeadPiece(int piece, int pieceCount, bool isPlayerOwnWhite)
    {
        // A count of zero or less shows the transparent sprite. Otherwise the opposing color is
        // shown, so a player who owns white collects black pieces.
        if (pieceCount <= 0)
        {
            gameHudRefs.playerPieces[piece].sprite = gameHudRefs.transparentPieces[piece];
        }
        else
        {
            if (isPlayerOwnWhite)
            {
                gameHudRefs.playerPieces[piece].sprite = gameHudRefs.blackPieces[piece];
            }
            else
            {
                gameHudRefs.playerPieces[piece].sprite = gameHudRefs.whitePieces[piece];
            }
        }

        gameHudRefs.playerPoints.text = "Points:" + Singleton<cHud>.Instance.GetPoints(true);

        // Emptying a slot ends here without the pulse, so only a capture plays it.
        if (pieceCount == 0)
        {
            return;
        }
        // The player's row is mirrored on X. The pulse goes to −1.5 and settles back at −1 with an
        // elastic ease, so the mirror stays in place.
        Vector3 originalScale = new Vector3(-1, 1, 1);
        DOTween.Sequence()
            .Append(gameHudRefs.playerPieces[piece].gameObject.transform.DOScale(new Vector3(-1.5f, 1.5f, 0), 0.5f))
            .Append(gameHudRefs.playerPieces[piece].gameObject.transform.DOScale(originalScale, 0.5f)
                                                        .SetEase(Ease.OutElastic))
            .Play();
    }

    //Update opponent dead pieces view.
    //Fire update point text of opponent after piece update
    public void SetOpponentDeadPiece(int piece, int pieceCount, bool isOpponentOwnWhite)
    {
        if (pieceCount <= 0)
        {
            gameHudRefs.opponentPieces[piece].sprite = gameHudRefs.transparentPieces[piece];
        }
        else 
        {
            if (isOpponentOwnWhite)
            {
                gameHudRefs.opponentPieces[piece].sprite = gameHudRefs.blackPieces[piece];
            }
            else
            {
                gameHudRefs.opponentPieces[piece].sprite = gameHudRefs.whitePieces[piece];
            }
        }

        gameHudRefs.opponentPoints.text = "Points:" + Singleton<cHud>.Instance.GetPoints(false);

        if (pieceCount == 0)
        {
            return;
        }

        Vector3 originalScale = new Vector3(1, 1, 1);
        DOTween.Sequence()
            .Append(gameHudRefs.opponentPieces[piece].gameObject.transform.DOScale(new Vector3(1.5f, 1.5f, 0), 0.5f))
            .Append(gameHudRefs.opponentPieces[piece].gameObject.transform.DOScale(originalScale, 0.5f)
                                                        .SetEase(Ease.OutElastic))
            .Play();
    }

    //change number according to hint left
    public void UpdateHintCount(int hintLeft)
    {
        if (hintLeft > 0)
        {
            gameHudRefs.hintCount.text = hintLeft.ToString();
        }
        else
        {
            gameHudRefs.hintNotification.SetActive(false);
        }
    }

    //change number while equipping or consuming undo
    public void UpdateUndoCount(int undoLeft)
    {
        if (undoLeft > 0)
        {
            gameHudRefs.undoCount.text = undoLeft.ToString();
        }
        else
        {
            gameHudRefs.undoNotification.SetActive(false);
        }
    }

    public void HideUndo()
    {
        gameHudRefs.undoNotification.SetActive(false);
    }

    public void HideHint()
    {
        gameHudRefs.hintNotification.SetActive(false);
    }

    //Hud Invisibe Position Before Animation.
    public void SetPositionsBeforeAnimation()
    {
        gameHudRefs.player.localPosition = new Vector3(-300, -57.3f, 0);
        gameHudRefs.opponent.localPosition = new Vector3(300, -57.3f, 0);
        gameHudRefs.settingObjects.localPosition = new Vector3(-400, 0, 0);
        gameHudRefs.undoAndHintObiects.localPosition = new Vector3(400, 0, 0);
        gameHudRefs.vs.localScale = new Vector3(10, 10, 0);

        gameHudRefs.vsCoins.localScale = Vector3.zero;

        gameHudRefs.deadPieces.localPosition = new Vector3(0, 250, 0);

        // In the tutorial, the tutorial player and trainer panels replace the normal ones and
        // start at the same points.
        if (cTutorial.Instance.isTutorialMode)
        {
            gameHudRefs.tutorialPlayer.localPosition = new Vector3(-300, -57.3f, 0);
            gameHudRefs.trainer.localPosition = new Vector3(300, -57.3f, 0);

            gameHudRefs.player.gameObject.SetActive(false);
            gameHudRefs.opponent.gameObject.SetActive(false);

            gameHudRefs.tutorialPlayer.gameObject.SetActive(true);
            gameHudRefs.trainer.gameObject.SetActive(true);
        }

        gameHudRefs.vs.gameObject.SetActive(false);

        // Recorded here because Open calls this first, before any "-10" label has moved.
        timeDecreaseFactorDefaultPos = gameHudRefs.timeDecreaseFactor.transform.localPosition;
    }

    //Hud Animation At Game Start.
    public void PlayInitialAnimationInTutorial()
    {
        // The tutorial places the vs badge at y 252 before the badge is shown.
        gameHudRefs.vs.localPosition = new Vector3(0, 252, 0);

        Sequence hudSequence = DOTween.Sequence();

        // Joined to the 0.8 s interval, the player slide runs from 0 to 0.3 s. The tutorial player
        // slides in from 0.8 to 1.2 s. At 1.2 s the vs badge appears, and the trainer, opponent,
        // side panels and dead pieces slide in, ending by 1.6 s. After a 0.4 s wait, cTutorial is
        // told at 2.0 s.
        hudSequence.AppendInterval(0.8f)
        .Join(gameHudRefs.player.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
        .Append(gameHudRefs.tutorialPlayer.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutBack))
        .AppendCallback(ActivateVsObject)
        .Join(gameHudRefs.vs.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.trainer.DOLocalMoveX(0, 0.4f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.opponent.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.settingObjects.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.undoAndHintObiects.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.deadPieces.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBack))
        .AppendInterval(0.4f)
        .AppendCallback(cTutorial.Instance.HudAnimationCompleted)
        .Play();
    }

    public void PlayInitialAnimation()
    {
        Sequence hudSequence = DOTween.Sequence();

        // All panels slide in together over the first 0.3 s, inside the 0.8 s interval. After a
        // 0.4 s wait, the vs badge is shown at 1.2 s and shrinks with its coins from 10× and 0 to
        // full size by 1.5 s. cHud is then told the intro is finished.
        hudSequence.AppendInterval(0.8f)
        .Join(gameHudRefs.player.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.opponent.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.settingObjects.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.undoAndHintObiects.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.deadPieces.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBack))
        .AppendInterval(0.4f)
        .AppendCallback(ActivateVsObject)
        .Join(gameHudRefs.vs.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
        .Join(gameHudRefs.vsCoins.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
        .AppendCallback(AnimationCompleted)
        .Play();
    }

    public void AnimationCompleted()
    {
        cHud.Instance.AnimationsCompleted();
    }

    public void ActivateVsObject()
    {
        gameHudRefs.vs.gameObject.SetActive(true);
    }
    #endregion Animation.

    #region Reconnect Dialog.
    //Reconnect Dialog And Disconnecting Dialog To Inform User About The Connectivity So That Proper Action Could Be Taken.
    public void ShowReconnectingDialog()
    {
        // The dialog is shown on every call, but each side's notice and coroutines start only once
        // per disconnect, guarded by its flag. If both sides are offline, only the player branch
        // runs.
        gameHudRefs.Reconnecting.SetActive(true);

        if (gameInstance.PlayerConnection == GameConnectionState.Offline)
         {
            // Before restarting, any running coroutines are stopped, so two copies never update
            // the same icons or timer text.
            if (isPlayerConnected)
            {
                isPlayerConnected = false;
                gameHudRefs.playerReconnectingGameObject.SetActive(true);
                gameHudRefs.opponentReconnectingGameObject.SetActive(false);
                // All signal icons are cleared so the animation starts from empty.
                gameHudRefs.wifiList[0].SetActive(false);
                gameHudRefs.wifiList[1].SetActive(false);
                gameHudRefs.wifiList[2].SetActive(false);
                gameHudRefs.playerReconnectingText.text = "Reconnecting";

                if (remainingTimeCoroutine != null)
                {
                    Singleton<cHud>.Instance.StopCoroutine(remainingTimeCoroutine);
                }

                if (reconnectingCoroutine != null)
                {
                    Singleton<cHud>.Instance.StopCoroutine(reconnectingCoroutine);
                }

                // Both coroutines keep running only while a flag is false. Clearing
                // isPlayerConnected just above keeps them alive until the flags are set true
                // again.
                reconnectingCoroutine = Singleton<cHud>.Instance.StartCoroutine(WifiSignalCoroutine());
                remainingTimeCoroutine = Singleton<cHud>.Instance.StartCoroutine(RemainingTimeCoroutine(true));
            }

        }
        else if (gameInstance.OpponentConnection == GameConnectionState.Offline)
        {
            // The opponent branch restarts only the countdown. The signal animation is started
            // only by the player branch.
            if(isOpponentConnected)
            {
                isOpponentConnected = false;
                gameHudRefs.playerReconnectingGameObject.SetActive(false);

                if (remainingTimeCoroutine != null)
                {
                    Singleton<cHud>.Instance.StopCoroutine(remainingTimeCoroutine);
                }

                // The countdown then shows the opponent's remaining time, based on
                // opponentDisconnectTime.
                ShowOpponentReconnectingStatus();

                remainingTimeCoroutine = Singleton<cHud>.Instance.StartCoroutine(RemainingTimeCoroutine(false));
            }
        }
    }

    public void ShowGameStatus(string status)
    {
        gameHudRefs.gameStatus.gameObject.SetActive(true);
        gameHudRefs.gameStatus.text = status;
    }

    public void ShowOpponentReconnectingStatus()
    {
        gameHudRefs.opponentReconnectingGameObject.SetActive(true);
        gameHudRefs.opponentReconnectingText.text = "Waiting For Opponent";
    }

    public void HideGameStatus()
    {
        gameHudRefs.gameStatus.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops both coroutines before checking whether to show the dialog again, so a side that is
    /// still offline gets new coroutines, not duplicates.
    /// </summary>
    public void HideReconnectingDialog()
    {
        gameHudRefs.Reconnecting.SetActive(false);

        if (reconnectingCoroutine != null)
        {
            Singleton<cHud>.Instance.StopCoroutine(reconnectingCoroutine);
        }
        if (remainingTimeCoroutine != null)
        {
            Singleton<cHud>.Instance.StopCoroutine(remainingTimeCoroutine);
        }

        // Each flag is restored for a side that is not gone for good. A side still offline then
        // gets its notice, animation and countdown again from the check below.
        if (gameInstance.PlayerConnection != GameConnectionState.Disconnected)
        {
            isPlayerConnected = true;
        }

        if (gameInstance.OpponentConnection != GameConnectionState.Disconnected)
        {
            isOpponentConnected = true;
        }

        // Checks the connection states right away, so the dialog reopens at once if either side is
        // still offline.
        CheckReconnectivityAgain();
    }

    //Due To Speed Issue Fire Check In Sometime.
    void CheckReconnectivityAgain()
    {
        // Only during PreGamePlay or GamePlay, and only if either side is Offline, does the dialog
        // open again. Disconnected counts as neither, so it does not reopen the dialog.
        if (gameInstance.gameState == GameState.GamePlay || gameInstance.gameState == GameState.PreGamePlay)
        {
            if (gameInstance.PlayerConnection == GameConnectionState.Offline || gameInstance.OpponentConnection == GameConnectionState.Offline)
            {
                ShowReconnectingDialog();
            }
        }
    }

    //Wifi Signal Coroutine For  Reconnecting Dialog.
    public IEnumerator WifiSignalCoroutine()
    {
        // Shows signal icons one more every 0.7 s, then clears them all. With three icons, the
        // cycle is four steps (icon 0, icon 1, icon 2, all off), or 2.8 s per cycle.
        int index = 0;
        int wifiLength = gameHudRefs.wifiList.Length;

        while (!isPlayerConnected || !isOpponentConnected)
        {
            // index % (length + 1) equals length only on the extra fourth step, which clears the
            // icons. Every other step turns one more icon on.
            if (index % (wifiLength + 1) == wifiLength)
            {
                gameHudRefs.wifiList[0].SetActive(false);
                gameHudRefs.wifiList[1].SetActive(false);
                gameHudRefs.wifiList[2].SetActive(false);
            }
            else
            {
                gameHudRefs.wifiList[index % (wifiLength + 1)].SetActive(true);
            }

            index++;

            yield return new WaitForSeconds(0.7f);
        }
    }

    //Remaining Seconds For Player Before Their Reconnect Timer Finishes.
    public IEnumerator RemainingTimeCoroutine(bool isPlayerReconnecting)
    {
        // Once a second, this shows the time left before the 30-second limit. A player 12 seconds
        // into a disconnect sees 18.
        while (!isPlayerConnected || !isOpponentConnected)
        {
            if (isPlayerReconnecting)
            {
                gameHudRefs.remainingTime.text = Utils.CovertTime(30 - gameInstance.playerDisconnectTime, false);
            }
            else
            {
                gameHudRefs.remainingTime.text = Utils.CovertTime(30 - gameInstance.opponentDisconnectTime, false);
            }
            yield return new WaitForSeconds(1f);
        }
    }
    #endregion Reconnect Dialog.

    #region Floating Text.

    DG.Tweening.Sequence floatingTextSequence;
    public void AddFloatingText(string floatingText, bool destroyAfterComplete = true)
    {
        // Killing the previous sequence lets a new text restart cleanly instead of two sequences
        // fighting over the same object.
        if (floatingTextSequence != null)
        {
            floatingTextSequence.Kill();
        }

        floatingTextSequence = DOTween.Sequence();

        gameHudRefs.floatingTextObject.SetActive(true);

        Text localFloatingText = gameHudRefs.floatingText;

        // Position, color and scale are reset on every call, because the last run may have left
        // the text raised, faded or half-scaled.
        localFloatingText.transform.localPosition = Vector3.zero;
        localFloatingText.color = Color.white;
        localFloatingText.transform.localScale = Vector3.zero;
        localFloatingText.text = floatingText;

        // The text pops in over 0.2 s and then rises 50 units over 1 s.
        floatingTextSequence.Append(localFloatingText.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack))
        .Append(localFloatingText.transform.DOLocalMoveY(localFloatingText.transform.localPosition.y + 50, 1f).SetEase(Ease.Linear));

        // Only this path fades the text over 1 s and hides the object, for 2.2 s in all. Otherwise
        // the text stays where it stopped until another call.
        if (destroyAfterComplete)
        {
            floatingTextSequence.Append(localFloatingText.DOFade(0, 1))
            .AppendCallback(FloatingTextAnimationComplete);
        }

        floatingTextSequence.Play();
    }

    void FloatingTextAnimationComplete()
    {
        gameHudRefs.floatingTextObject.SetActive(false);
    }

    DG.Tweening.Sequence floatingPointsSequence;
    /// <summary>
    /// Like AddFloatingText, but the start point comes from the caller in world space, 40 units
    /// above the given position, and the text always fades and hides after 2.2 s.
    /// </summary>
    public void AddFloatingPoints(string floatingText, Vector3 position)
    {
        if (floatingPointsSequence != null)
        {
            floatingPointsSequence.Kill();
        }

        floatingPointsSequence = DOTween.Sequence();

        gameHudRefs.floatingPointsObject.SetActive(true);

        gameHudRefs.floatingPointsText.transform.position = new Vector3(position.x, position.y + 40, 0);
        gameHudRefs.floatingPointsText.color = Color.white;
        gameHudRefs.floatingPointsText.transform.localScale = Vector3.zero;
        gameHudRefs.floatingPointsText.text = floatingText;

        floatingPointsSequence.Append(gameHudRefs.floatingPointsText.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack))
        .Append(gameHudRefs.floatingPointsText.transform.DOLocalMoveY(gameHudRefs.floatingPointsText.transform.localPosition.y + 50, 1f).SetEase(Ease.Linear))
        .Append(gameHudRefs.floatingPointsText.DOFade(0, 1))
        .AppendCallback(FloatingPointsAnimationComplete)
        .Play();
    }

    void FloatingPointsAnimationComplete()
    {
        gameHudRefs.floatingPointsObject.SetActive(false);
    }
    #endregion Floating Text.

    #region BlurText.
    public void AddBlurText(string text, float waitForSec = 1, bool darkBG = false)
    {
        if (blurTextSequence != null)
        {
            blurTextSequence.Kill();
        }

        // The dark background is set on or off every time, so a dim left over from an earlier call
        // does not carry over.
        gameHudRefs.blurTextObject.SetActive(true);

        if (darkBG)
        {
            gameHudRefs.darkBg.SetActive(true);
        }
        else
        {
            gameHudRefs.darkBg.SetActive(false);
        }

        blurTextSequence = DOTween.Sequence();

        // The text and the blur come in from opposite sides, 600 units out, and meet at 0 in 0.2
        // s.
        gameHudRefs.blur.localPosition = new Vector3(600, 0, 0);
        gameHudRefs.blurTextTransform.localPosition = new Vector3(-600, -4.3f, 0);

        gameHudRefs.blurText.text = text;

        blurTextSequence.Append(gameHudRefs.blurTextTransform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear))
        .Join(gameHudRefs.blur.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear));

        // With a delay of 0 or more, both drift 10 units apart over waitForSec, slide out to the
        // opposite side in 0.2 s, and hide. The default of 1 s gives 1.4 s in all. A negative
        // delay leaves them on screen until RemoveBlurText.
        if (waitForSec >= 0)
        {
            blurTextSequence.Append(gameHudRefs.blurTextTransform.DOLocalMoveX(-10, waitForSec).SetEase(Ease.Linear))
           .Join(gameHudRefs.blur.DOLocalMoveX(10, waitForSec).SetEase(Ease.Linear))
           .Append(gameHudRefs.blurTextTransform.DOLocalMoveX(600, 0.2f).SetEase(Ease.Linear))
           .Join(gameHudRefs.blur.DOLocalMoveX(-600, 0.2f).SetEase(Ease.Linear))
           .AppendCallback(BlurAnimationComplete);
        }

        blurTextSequence.Play();

    }

    /// <summary>
    /// Replaces whatever blur sequence is running with a 0.2 s slide out, then hides the text and
    /// the dark background.
    /// </summary>
    public void RemoveBlurText()
    {
        if (blurTextSequence != null)
        {
            blurTextSequence.Kill();
        }

        blurTextSequence = DOTween.Sequence();

        blurTextSequence.Append(gameHudRefs.blurTextTransform.DOLocalMoveX(600, 0.2f).SetEase(Ease.Linear))
                .Join(gameHudRefs.blur.DOLocalMoveX(-600, 0.2f).SetEase(Ease.Linear))
                .AppendCallback(BlurAnimationComplete);
    }

    void BlurAnimationComplete()
    {
        gameHudRefs.darkBg.SetActive(false);
        gameHudRefs.blurTextObject.SetActive(false);
    }

    #endregion BlurText.

    #region Chat
    /// <summary>
    /// Flips the chat list open or closed based on whether it is active right now.
    /// </summary>
    public void ShowChatMessages()
    {
        if (gameHudRefs.chatDialog.activeSelf)
        {
            gameHudRefs.chatDialog.SetActive(false);
        }
        else
        {
            gameHudRefs.chatDialog.SetActive(true);
        }
    }

    public void HideChatMessages()
    {
        gameHudRefs.chatDialog.SetActive(false);
    }

    DG.Tweening.Sequence playerChatMessageSequence;
    public void ShowPlayerChatMessage(string chatMessage)
    {
        gameHudRefs.playerChatMessageObject.SetActive(true);

        gameHudRefs.playerChatMessageObject.transform.localScale = Vector3.zero;
        // The bubble's width follows the text's preferred width plus 15 units of padding, and its
        // height stays as it is.
        gameHudRefs.playerChatMessageText.text = chatMessage;

        //For Formating Box
        gameHudRefs.playerChatMessageBG.sizeDelta = new Vector2(gameHudRefs.playerChatMessageText.preferredWidth + 15, gameHudRefs.playerChatMessageBG.rect.height);

        // A new message kills the old bubble sequence, so the 4 s display restarts from this
        // message.
        if (playerChatMessageSequence != null)
        {
            playerChatMessageSequence.Kill();
        }

        playerChatMessageSequence = DOTween.Sequence();

        // The bubble pops in over 0.3 s, stays 4 s, shrinks over 0.2 s and is then hidden: 4.5 s
        // in all.
        playerChatMessageSequence.Append(gameHudRefs.playerChatMessageObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
                    .AppendInterval(4)
                    .Append(gameHudRefs.playerChatMessageObject.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack))
                    .AppendCallback(HidePlayerChatMessage)
                    .Play();
    }

    void HidePlayerChatMessage()
    {
        gameHudRefs.playerChatMessageObject.SetActive(false);
    }

    DG.Tweening.Sequence opponentChatMessageSequence;
    /// <summary>
    /// Works like ShowPlayerChatMessage for the opponent's bubble, with 12 units of padding instead
    /// of 15.
    /// </summary>
    public void ShowOpponentChatMessage(string chatMessage)
    {
        gameHudRefs.opponentChatMessageObject.SetActive(true);
        gameHudRefs.opponentChatMessageObject.transform.localScale = Vector3.zero;

        gameHudRefs.opponentChatMessageText.text = chatMessage;

        //For Formating Box
        gameHudRefs.opponentChatMessageBG.sizeDelta = new Vector2(gameHudRefs.opponentChatMessageText.preferredWidth + 12, gameHudRefs.opponentChatMessageBG.rect.height);

        if (opponentChatMessageSequence != null)
        {
            opponentChatMessageSequence.Kill();
        }

        opponentChatMessageSequence = DOTween.Sequence();

        opponentChatMessageSequence.Append(gameHudRefs.opponentChatMessageObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack))
                    .AppendInterval(4)
                    .Append(gameHudRefs.opponentChatMessageObject.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack))
                    .AppendCallback(HideOpponentChatMessage)
                    .Play();
    }

    void HideOpponentChatMessage()
    {
        gameHudRefs.opponentChatMessageObject.SetActive(false);
    }
    #endregion
}
