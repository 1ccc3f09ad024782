/*
 * Runs one chess match session from start to finish, as a singleton that ties the network layer,
 * the HUD, the board and the menus together. Open subscribes to network events and starts
 * GameStateMachine, a loop that runs once per second. It watches both sides' connection states,
 * starts or stops the clock, and turns long offline spells into disconnect results. MatchFound
 * places the bet, loads the opponent or AI, picks colours and board mode, then sets up a regular,
 * random-setup or scenario game. Moves, undos, piece selections and chat pass through here to the
 * network or the board, and every ending goes through GameResult.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;



public class cGame : Singleton<cGame>
{

    #region VARIABLES
    /// <summary>
    /// Outcome of the last match, set by GameResult and cleared to None by LeaveGame.
    /// </summary>
    public MatchResult matchResult = MatchResult.None;
    public MatchResultType matchResultType = MatchResultType.None;
    /// <summary>
    /// Local side's connection as seen by the game. It changes only through GamePlayerStateChanged,
    /// which ignores repeats of the current value.
    /// </summary>
    GameConnectionState playerConnectionState;
    GameConnectionState opponentConnectionState;
    /// <summary>
    /// Cached setup strings, one per random game type, filled by GetPlayerRandomGameString and read
    /// back by GetPlayerGameString.
    /// </summary>
    string playerGameString0 = string.Empty;
    string playerGameString1 = string.Empty;
    string playerGameString2 = string.Empty;
    /// <summary>
    /// Setup string for the remote player's pieces, read from their network properties by
    /// SetOpponentRandomGameString.
    /// </summary>
    string opponentGameString = string.Empty;
    bool isTimerOn;
    /// <summary>
    /// Seconds the local player has been offline, counted one per state-machine tick. GameResume
    /// also adds time spent in the background.
    /// </summary>
    public int playerDisconnectTime;
    public int opponentDisconnectTime;
    Coroutine preGameLoadCoroutine;
    Coroutine gameStateMachineCoroutine;
    cNetwork network;
    /// <summary>
    /// Last value chosen by GetRandomGameType (0 to 3). The black online player overwrites it with
    /// the white player's value.
    /// </summary>
    public int randomGametype;
    /// <summary>
    /// Set by GameStart and cleared by StartGame. While it is true, the state machine does not
    /// start the clock even when both sides are connected.
    /// </summary>
    bool isScenarioModeWait;
    /// <summary>
    /// Set on the first tick with the player connected during Loading. LoadingCompleted closes the
    /// loading screen only once this is set.
    /// </summary>
    bool dataLoaded = false;
    public bool isPlayerOwnWhite = true;
    /// <summary>
    /// Index into the scenario list for the current game. It starts at -1 so that the first
    /// scenario game draws a fresh index.
    /// </summary>
    int scenarioBasedGameIndex = -1;
    /// <summary>
    /// Index played last time, so that GetSceanrioModeGameIndex can avoid repeating it.
    /// </summary>
    int lastScenarioBasedGame = -1;
    #endregion

    #region PROPERTIES
    public GameConnectionState PlayerConnection
    {
        get
        {
            return playerConnectionState;
        }
    }
    public GameConnectionState OpponentConnection
    {
        get
        {
            return opponentConnectionState;
        }
    }
    #endregion

    #region SETTING THINGS
    /// <summary>
    /// Wipes every saved PlayerPrefs key and writes the empty set to disk at once.
    /// </summary>
    void DeleteAllData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    #endregion

    #region GAMEPLAY THINGS

    /// <summary>
    /// Opens play after the scenario or intro wait. The clock flag goes on, and the first move goes
    /// to the player only if they own white.
    /// </summary>
    public void StartGame()
    {
        isTimerOn = true;
        Singleton<cHud>.Instance.GameStart();
        chessBoard.playerMove = isPlayerOwnWhite;
        isScenarioModeWait = false;
    }
    #endregion


    public bool isOfflineMode;
    public GameState gameState;
    public bool opponentGameLoaded;
    public cChessBoard chessBoard;
    cTutorial tutorial;
    /// <summary>
    /// Entry point that must run before any other method here, because it sets the network and
    /// tutorial references they use. Multi-touch is turned off so that only one finger drives piece
    /// selection. The state machine then starts in Loading.
    /// </summary>
    public void Open()
    {
        network = Singleton<cNetwork>.Instance;

        Input.multiTouchEnabled = false;

        network.opponentStateChangedEvent.AddListener(PhotonOpponentStateChanged);
        network.playerStateChangedEvent.AddListener(PhotonPlayerStateChanged);
        network.GameStartEvent.AddListener(GameStart);

        gameState = GameState.Loading;
        ExecuteGameState();
        tutorial = Singleton<cTutorial>.Instance;
    }


    /// <summary>
    /// Builds a fresh board from the Resources prefab "Chessboard" and resets hint and undo
    /// allowances. A board must exist before MatchFound, since the start methods set its Mode.
    /// </summary>
    void InstantiateChessBoard()
    {
        GameObject prefab = Instantiate(Resources.Load("Chessboard")) as GameObject;
        chessBoard = prefab.GetComponent<cChessBoard>();
        Singleton<cChessSet>.Instance.ResetHintCount();
        Singleton<cChessSet>.Instance.ResetUndoCount();
    }
    /// <summary>
    /// Stops any running state-machine coroutine before starting a new one, so that only one
    /// once-per-second loop ever counts disconnect time.
    /// </summary>
    public void ExecuteGameState()
    {
        if (gameStateMachineCoroutine != null)
        {
            StopCoroutine(gameStateMachineCoroutine);
            gameStateMachineCoroutine = null;
        }
        gameStateMachineCoroutine = StartCoroutine(GameStateMachine());
    }
    public void Close()
    {
        network.Close();
    }

    #region UI HANDLING
    /// <summary>
    /// Passes the chosen room id to the network layer. Matchmaking results come back later through
    /// MatchFound.
    /// </summary>
    public void CreateOrJoinRoom(int roomId)
    {
        network.CreateOrJoinRoom(roomId);
    }

    public void RoomJoinedAndWaitingForOpponent()
    {
        if (gameState == GameState.MatchMaking)
        {
            Singleton<cMatchMaking>.Instance.ActivateCloseBtn();
        }
    }

    /// <summary>
    /// Takes the bet first, then sets up the opponent. Offline there is no remote peer, so the
    /// opponent is marked Connected at once. With the player also connected, the state machine can
    /// run the clock. Online, the master client is given white.
    /// </summary>
    public void MatchFound(bool isMasterClient, bool isOfflineMode)
    {
        this.isOfflineMode = isOfflineMode;
        BetCoins();
        if (isOfflineMode)
        {
            if (tutorial.isTutorialMode)
            {
                Singleton<cPlayer>.Instance.LoadOpponentDataInTutorial();
            }
            else
            {
                Singleton<cPlayer>.Instance.LoadAIData();
            }
            opponentConnectionState = GameConnectionState.Connected;
            StartSinglePlayerGame();
        }
        else
        {
            Singleton<cPlayer>.Instance.LoadOpponentData();
            StartMultiplayerGame(isMasterClient);
        }
        Singleton<cMatchMaking>.Instance.MatchFound();
    }
    /// <summary>
    /// Works out the stake for this match. Tutorial games use the tutorial's fixed bet. An entry
    /// fee of -1 stakes everything above 500 coins, so a player with 2300 coins bets 1800.
    /// </summary>
    public void BetCoins()
    {
        int entryFee = Singleton<cRoomSelection>.Instance.GetSelectedRoom().EntryFee;
        if (tutorial.isTutorialMode)
        {
            entryFee = tutorial.tutorialBetCoins;
        }
        else if (entryFee == -1)
        {
            entryFee = (Singleton<cPlayer>.Instance.player.TotalCoins - 500);
        }
        Singleton<cPlayer>.Instance.BetCoins(entryFee);
    }
    /// <summary>
    /// Logs the match type and both trophy counts, as "player:opponent", before setting the board
    /// to human-versus-human.
    /// </summary>
    void StartMultiplayerGame(bool isPlayerOwnWhite)
    {
        Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kMatchFoundWithType, kAnalytics.kRealPlayer);
        Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kMatchFoundWithTrophies, Singleton<cPlayer>.Instance.GetPlayerTrophies() + ":" + Singleton<cPlayer>.Instance.opponent.Trophies);

        chessBoard.Mode = cChessBoard.BoardMode.PlayerVsPlayer;
        InitilizeGame(isPlayerOwnWhite);
    }

    void StartSinglePlayerGame()
    {
        Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kMatchFoundWithType, kAnalytics.kAI);
        Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kMatchFoundWithTrophies,Singleton<cPlayer>.Instance.GetPlayerTrophies() + ":" + Singleton<cPlayer>.Instance.opponent.Trophies);

        // UnityEngine.Random.Range with ints excludes the upper bound, so this yields 1 or 2 and
        // the player gets white half the time.
        bool isPlayerOwnWhite = (UnityEngine.Random.Range(1, 3) == 1);
        this.isPlayerOwnWhite = isPlayerOwnWhite;
        // The tutorial always puts the player on black. The field set above is overwritten with
        // this local value inside InitilizeGame.
        if (tutorial.isTutorialMode)
        {
            isPlayerOwnWhite = false;
        }

        // Player on white means PlayerVsEngine and player on black means EngineVsPlayer.
        // InitilizeGame uses this Mode to choose how random setups are made.
        chessBoard.Mode = cChessBoard.BoardMode.PlayerVsEngine;
        if (!isPlayerOwnWhite)
            chessBoard.Mode = cChessBoard.BoardMode.EngineVsPlayer;


        InitilizeGame(isPlayerOwnWhite);
    }

    /// <summary>
    /// Opens the in-game HUD with the main game HUD hidden, then prepares the board according to
    /// the selected room's mode. Tutorials always play a regular game.
    /// </summary>
    void InitilizeGame(bool _isPlayerOwnWhite)
    {
        isPlayerOwnWhite = _isPlayerOwnWhite;
        Singleton<cHud>.Instance.Open();
        Singleton<cHud>.Instance.HideMainGameHud();

        if (tutorial.isTutorialMode)
        {
            chessBoard.PlayRegularChessGame();
            chessBoard.Open();
        }
        else
        {
            mRoom selectedRoom = Singleton<cRoomSelection>.Instance.GetSelectedRoom();
            if (selectedRoom.GamePlayModeType == GameModeType.Random)
            {
                // Against the engine, both setups are made locally. A type of 3 gives each side
                // its own setup type, drawn independently as 1 or 2. For example, a roll of 80
                // gives type 3, and the sides might then get types 2 and 1.
                if (chessBoard.Mode == cChessBoard.BoardMode.PlayerVsEngine)
                {
                    int gameType = GetRandomGameType();
                    int opponentGameType = gameType;
                    if (gameType == 3)
                    {
                        gameType = UnityEngine.Random.Range(1, 3);
                        opponentGameType = UnityEngine.Random.Range(1, 3);
                    }
                    chessBoard.PlayRandomChessGame(Singleton<cRandomGame>.Instance.GetRandomGameWithType(gameType),
                        Singleton<cRandomGame>.Instance.GetRandomGameWithType(opponentGameType));
                }
                else if (chessBoard.Mode == cChessBoard.BoardMode.EngineVsPlayer)
                {
                    int gameType = GetRandomGameType();
                    int opponentGameType = gameType;
                    if (gameType == 3)
                    {
                        gameType = UnityEngine.Random.Range(1, 3);
                        opponentGameType = UnityEngine.Random.Range(1, 3);
                    }
                    chessBoard.PlayRandomChessGame(Singleton<cRandomGame>.Instance.GetRandomGameWithType(gameType),
                        Singleton<cRandomGame>.Instance.GetRandomGameWithType(opponentGameType));
                }
                else
                {
                    // Online, both clients must build the same position. The remote player's setup
                    // comes from their published properties, the local one from the cached string,
                    // and the white side's array is always passed first.
                    SetOpponentRandomGameString();

                    string playerRandomGameString = GetPlayerGameString(randomGametype);
                    sbyte[] playerRandomGame = Singleton<cRandomGame>.Instance.GetRandomGameArray(playerRandomGameString);
                    sbyte[] opponentRandomGame = Singleton<cRandomGame>.Instance.GetRandomGameArray(opponentGameString);

                    if (_isPlayerOwnWhite)
                    {
                        chessBoard.PlayRandomChessGame(playerRandomGame, opponentRandomGame);
                    }
                    else
                    {
                        chessBoard.PlayRandomChessGame(opponentRandomGame, playerRandomGame);
                    }
                }

                chessBoard.Open();
            }
            else if (selectedRoom.GamePlayModeType == GameModeType.Scenario)
            {
                // For a black online player, the index is first taken from the white player's
                // published value. A fresh random index is drawn only when the stored one is out
                // of the list's range, for example still -1 before the first scenario game.
                chessBoard.Open();

                SetSceanrioModeGameIndex();
                if (scenarioBasedGameIndex < 0 || scenarioBasedGameIndex >= Singleton<cEconomyReader>.Instance.ScanriosBaseGameList.Count)
                {
                    GetSceanrioModeGameIndex();
                }
                string scenarioModeString = Singleton<cEconomyReader>.Instance.ScanriosBaseGameList[scenarioBasedGameIndex];
                lastScenarioBasedGame = scenarioBasedGameIndex;
                chessBoard.PlayScenarioChessGame(scenarioModeString);
            }
            else
            {
                chessBoard.PlayRegularChessGame();
                chessBoard.Open();
            }
        }
    }
    #endregion




    /// <summary>
    /// Connection watchdog, ticking once a second until stopped. The branches form one else-if
    /// chain, so an offline opponent is handled only when the player is neither offline nor in one
    /// of the two connected cases. When the device has no internet, the player drops to Offline.
    /// Otherwise the network layer is asked to ping again.
    /// </summary>
    public IEnumerator GameStateMachine()
    {
        playerDisconnectTime = opponentDisconnectTime = 0;

        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            if (!network.IsInternetAvailable())
            {
                if (playerConnectionState == GameConnectionState.Connected)
                {
                    GamePlayerStateChanged(GameConnectionState.Offline);
                }
            }
            else
            {
                network.PingGoogleToCheckInternet();
            }

            // The opponent is None before any match. This case moves loading forward on every tick
            // while the state is still Loading.
            if (playerConnectionState == GameConnectionState.Connected && opponentConnectionState == GameConnectionState.None)
            {
                if (gameState == GameState.Loading)
                {
                    dataLoaded = true;
                    LoadingCompleted();
                }
            }
            else if (playerConnectionState == GameConnectionState.Connected && opponentConnectionState == GameConnectionState.Connected)
            {
                // Both sides are connected: the clock restarts if a disconnect stopped it. It
                // never starts during a scenario or intro wait.
                if (!isTimerOn)
                {

                    if (gameState == GameState.GamePlay && !isScenarioModeWait)
                    {
                        StartTimer();
                    }
                }
            }
            else if (playerConnectionState == GameConnectionState.Offline)
            {
                // Player offline: the clock is paused and the count grows by one each second. In
                // play a Disconnected state follows after 31 seconds (more than 30), and elsewhere
                // after 11 seconds.
                if (isTimerOn)
                {
                    StopTimer();
                }

                playerDisconnectTime++;
                if (gameState == GameState.GamePlay)
                {
                    if (playerDisconnectTime > 30)
                    {
                        GamePlayerStateChanged(GameConnectionState.Disconnected);
                    }
                }
                else if (playerDisconnectTime > 10)
                {
                    GamePlayerStateChanged(GameConnectionState.Disconnected);
                }
                network.CheckDisconnectTimeOut();
            }
            else if (opponentConnectionState == GameConnectionState.Offline)
            {
                // Opponent offline counts only during play. After 31 ticks the opponent is
                // declared Disconnected, which gives the player the win.
                if (gameState == GameState.GamePlay)
                {
                    if (isTimerOn)
                    {
                        StopTimer();
                    }
                    opponentDisconnectTime++;
                    if (opponentDisconnectTime > 30)
                    {
                        GameOpponentStateChanged(GameConnectionState.Disconnected);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the state to MatchMaking and opens its screen, then creates the board that the
    /// following MatchFound will set up.
    /// </summary>
    public void LoadMatchMaking()
    {
        LoadRespectiveGameobject(GameState.MatchMaking);
        InstantiateChessBoard();
    }

    /// <summary>
    /// Closes the loading screen only when the PlayFab login has finished and the state machine has
    /// seen the player connected. Both calls come here, and the second one to arrive does the
    /// closing.
    /// </summary>
    public void LoadingCompleted()
    {
        if (Singleton<cPlayfabServer>.Instance.loginCompleted)
        {
            if (dataLoaded)
            {
                Singleton<cLoading>.Instance.Close();
            }
        }
    }
    /// <summary>
    /// In the tutorial the watchdog coroutine is stopped, so connection loss no longer leads to
    /// disconnect results. Otherwise the main menu opens at room selection and a pending level-up
    /// is checked.
    /// </summary>
    public void LoadingFadeOutAnimationCompleted()
    {
        if (tutorial.isTutorialMode)
        {
            tutorial.ExecuteTutorialNextStep();
            gameState = GameState.Tutorial;
            StopCoroutine(gameStateMachineCoroutine);

        }
        else
        {
            Singleton<cMainHud>.Instance.ActiveMainHud();
            LoadRespectiveGameobject(GameState.RoomSelection);
            Singleton<cLevelProgression>.Instance.CheckForLevelUp();
        }
    }
    /// <summary>
    /// Runs the normal offline match flow for the tutorial: board, bet, AI-side setup. The
    /// network's started flag is marked so that PlayerGameLoaded goes straight to GameStart.
    /// </summary>
    public void PrepareGameInTutorial()
    {
        LoadMatchMaking();
        MatchFound(false, true);
        network.gameStarted = true;
        tutorial.InitializationInHud();
    }
    /// <summary>
    /// Records the new state before opening its screen. States with no case here change only
    /// gameState.
    /// </summary>
    public void LoadRespectiveGameobject(GameState gameState)
    {
        this.gameState = gameState;

        switch (gameState)
        {
            case GameState.RoomSelection:
                Singleton<cRoomSelection>.Instance.Open();
                break;
            case GameState.MatchMaking:
                Singleton<cMatchMaking>.Instance.Open();
                break;
            case GameState.MainMarket:
                Singleton<cMainMarket>.Instance.Open();
                break;
            case GameState.SetsMarket:
                Singleton<cMarket>.Instance.Open(cMarket.Market.Standard);
                break;
            case GameState.GemsMarket:
                Singleton<cGemsMarket>.Instance.Open();
                break;
            case GameState.CoinsMarket:
                Singleton<cCoinsMarket>.Instance.Open();
                break;
            case GameState.Chat:
                Singleton<cChat>.Instance.Open();
                break;

        }
    }
    /// <summary>
    /// Marks play as running and pushes both current connection states to the HUD. The scenario
    /// wait stays on until StartGame, so the watchdog does not start the clock early.
    /// </summary>
    public void GameStart()
    {
        gameState = GameState.GamePlay;

        Singleton<cHud>.Instance.OpponentStateChanged(opponentConnectionState);
        Singleton<cHud>.Instance.PlayerStateChanged(playerConnectionState);

        isScenarioModeWait = true;
        Singleton<cHud>.Instance.CheckForGameMode();
    }
    /// <summary>
    /// The PreGamePlay state counts as in-game for the reconnect dialogs and disconnect handling,
    /// but not for the disconnect timer.
    /// </summary>
    public void SetGameStateToPreGamePlay()
    {
        gameState = GameState.PreGamePlay;
        chessBoard.PiecesInitialAnimation(false);
    }

    /// <summary>
    /// Offline, play starts as soon as the local board is loaded. Online, a waiting message is
    /// shown until the network reports that the game has started, which arrives through the
    /// GameStartEvent subscription.
    /// </summary>
    public void PlayerGameLoaded()
    {
        network.PlayerGameLoaded();
        if (isOfflineMode)
        {
            network.gameStarted = true;
            GameStart();
        }
        else
        {
            if (!network.gameStarted)
            {
                Singleton<cHud>.Instance.ShowGameStatus("Waiting For Opponent");
            }
        }
    }
    #region NETWORK HANDLING
    /// <summary>
    /// Maps the network player state onto the game's states. Reaching the lobby during matchmaking,
    /// outside the tutorial, rejoins the selected room. Reaching it in a game means the room was
    /// lost, so it becomes Disconnected right after Connected.
    /// </summary>
    void PhotonPlayerStateChanged()
    {
        if (network.playerState == kPhoton.PLAYER_STATE.JoinedLobby)
        {
            GamePlayerStateChanged(GameConnectionState.Connected);
            if (gameState == GameState.MatchMaking && !Singleton<cTutorial>.Instance.isTutorialMode)
            {
                network.CreateOrJoinRoomSelectedRoom();
            }
            else if (gameState == GameState.GamePlay || gameState == GameState.PreGamePlay)
            {
                GamePlayerStateChanged(GameConnectionState.Disconnected);
            }
        }
        else if (network.playerState == kPhoton.PLAYER_STATE.JoinedRoom)
        {
            GamePlayerStateChanged(GameConnectionState.Connected);
        }
        else if (network.playerState == kPhoton.PLAYER_STATE.Offline)
        {
            GamePlayerStateChanged(GameConnectionState.Offline);
        }
        else if (network.playerState == kPhoton.PLAYER_STATE.Disconnected)
        {
            GamePlayerStateChanged(GameConnectionState.Offline);
        }
    }

    /// <summary>
    /// Repeated values are ignored, so the dialogs and the result below fire only on a real change.
    /// A disconnect in play counts as a loss. Anywhere else it closes the network and shows a
    /// dialog whose OK reloads the scene.
    /// </summary>
    public void GamePlayerStateChanged(GameConnectionState playerState)
    {
        if (playerState == playerConnectionState)
        {
            return;
        }
        playerConnectionState = playerState;
        if (playerState == GameConnectionState.Connected)
        {
            if (gameState == GameState.GamePlay || gameState == GameState.PreGamePlay)
            {
                Singleton<cHud>.Instance.HideReconnectingDialog();
            }
        }
        else if (playerState == GameConnectionState.Offline)
        {
            if (gameState == GameState.GamePlay || gameState == GameState.PreGamePlay)
            {
                Singleton<cHud>.Instance.ShowReconnectingDialog();
            }
        }
        else if (playerState == GameConnectionState.Disconnected)
        {
            if (isTimerOn)
            {
                StopTimer();
            }
            if (gameState == GameState.GamePlay)
            {
                GameResult(MatchResult.PlayerLost, MatchResultType.Disconnected);
            }
            else
            {
                Close();
                ShowNoInternetDialog();
            }
        }
        if (gameState == GameState.GamePlay || gameState == GameState.PreGamePlay)
        {
            Singleton<cHud>.Instance.PlayerStateChanged(playerState);
        }
    }

    /// <summary>
    /// Only these three network states are passed on. Any other opponent state leaves the game's
    /// view unchanged.
    /// </summary>
    void PhotonOpponentStateChanged()
    {
        if (network.opponentState == kPhoton.OPPONENT_STATE.Connected)
        {
            GameOpponentStateChanged(GameConnectionState.Connected);
        }
        else if (network.opponentState == kPhoton.OPPONENT_STATE.Offline)
        {
            GameOpponentStateChanged(GameConnectionState.Offline);
        }
        else if (network.opponentState == kPhoton.OPPONENT_STATE.Disconnected)
        {
            GameOpponentStateChanged(GameConnectionState.Disconnected);
        }
    }

    /// <summary>
    /// Mirror of the player handler. An opponent disconnect during play or pre-play is a win.
    /// During matchmaking the player is told through the chat channel instead.
    /// </summary>
    void GameOpponentStateChanged(GameConnectionState opponentState)
    {
        if (opponentState == opponentConnectionState)
        {
            return;
        }

        opponentConnectionState = opponentState;

        if (opponentState == GameConnectionState.Connected)
        {
            if (gameState == GameState.GamePlay || gameState == GameState.PreGamePlay)
            {
                Singleton<cHud>.Instance.HideReconnectingDialog();
            }
        }
        else if (opponentState == GameConnectionState.Offline)
        {
            if (gameState == GameState.GamePlay || gameState == GameState.PreGamePlay)
            {
                Singleton<cHud>.Instance.ShowReconnectingDialog();
            }
        }
        else if (opponentState == GameConnectionState.Disconnected)
        {
            if (isTimerOn)
            {
                StopTimer();
            }
            if (gameState == GameState.GamePlay || gameState == GameState.PreGamePlay)
            {
                GameResult(MatchResult.PlayerWon, MatchResultType.Disconnected);
            }
            if (gameState == GameState.MatchMaking)
            {
                ReceiveOpponentChatMessage("Opponent Left");
            }
        }
        if (gameState == GameState.GamePlay || gameState == GameState.PreGamePlay)
        {
            Singleton<cHud>.Instance.OpponentStateChanged(opponentConnectionState);
        }
    }


    /// <summary>
    /// Does nothing offline. Online, the passed timeLeft is replaced by the HUD clock. The second
    /// square pair is -1 unless the move is castling, and the receiver uses this to tell castling
    /// apart.
    /// </summary>
    public void SendPlayerMove(cMove move, int moveCount, int timeLeft = 100, PlayerMoveType moveType = PlayerMoveType.basic)
    {
        if (!isOfflineMode)
        {
            timeLeft =(int)Singleton<cHud>.Instance.playerGameTime;
            mPlayerMove playerMove = new mPlayerMove();
            playerMove.To = move.to;
            playerMove.From = move.from;
            playerMove.To2 = playerMove.From2 = -1;
            if (move is cCastlingMove)
            {
                playerMove.To2 = (move as cCastlingMove).secondTo;
                playerMove.From2 = (move as cCastlingMove).secondFrom;
            }
            playerMove.MoveCount = moveCount;
            playerMove.TimeLeft = timeLeft;
            playerMove.MoveType = (int)moveType;
            network.SendPlayerMove(playerMove);
        }
    }


    /// <summary>
    /// Rebuilds the move from the wire form. Undo messages are sent apart from moves by their
    /// MoveType. No promotion piece travels, so every received move uses 0. A To2 other than -1
    /// becomes a castling move, and the clock is then synced to the sender's remaining time.
    /// </summary>
    public void ReceiveOpponentMove(mPlayerMove opponentMove)
    {
        sbyte promotionPiece = 0;
        if (opponentMove.MoveType == (int)PlayerMoveType.undo)
        {
            PerformOpponentUndo(opponentMove.MoveCount);
        }
        else
        {
            cMove move = new cMove((byte)opponentMove.From, (byte)opponentMove.To, promotionPiece);
            if (opponentMove.To2 != -1)
            {
                move = new cCastlingMove((byte)opponentMove.From, (byte)opponentMove.To, promotionPiece, (byte)opponentMove.From2, (byte)opponentMove.To2);
            }
            chessBoard.OpponentMove(move);
            Singleton<cHud>.Instance.SyncOpponentGameTime(opponentMove.TimeLeft);
        }
    }
    #endregion

    #region GAME HANDLING
    /// <summary>
    /// Keeps the local flag and the HUD clock together. The watchdog reads isTimerOn to decide
    /// whether to restart the clock.
    /// </summary>
    public void StopTimer()
    {
        isTimerOn = false;
        Singleton<cHud>.Instance.StopTimer();
    }

    public void StartTimer()
    {
        isTimerOn = true;
        Singleton<cHud>.Instance.StartGameTimer();
    }
    #endregion
    #region DIALOGS HANDLING
    public void ShowNoInternetDialog()
    {
        Singleton<cCommonDialog>.Instance.Show(
            "No Internet",
            "Please check your connection",
            DialogButtonType.Ok,
            SceneLoad
        );
    }

    /// <summary>
    /// Reloads the scene named "New1", so every object in the scene starts over.
    /// </summary>
    public void SceneLoad()
    {
        SceneManager.LoadScene("New1");
    }
    #endregion
    #region HEADER FUNCTIONS
    public void ShowHint()
    {
        chessBoard.SuggestMove();
    }

    public void UpdateHintCount()
    {
        Singleton<cHud>.Instance.UpdateHintCount();
    }

    /// <summary>
    /// On the player's own turn the opponent's reply was already made, so two plies are undone;
    /// otherwise one. Online, an undo is sent as a marker move (both squares and promotion set to
    /// the byte 'A') with an incremented move count. The receiver reads only MoveType and MoveCount
    /// from it.
    /// </summary>
    public void RevertLastMove()
    {
        if (chessBoard.playerMove)
            chessBoard.RevertLastMove(2);
        else
            chessBoard.RevertLastMove(1);

        chessBoard._playerCanUndo = false;
        if (chessBoard.Mode == cChessBoard.BoardMode.PlayerVsPlayer)
        {
            byte from = (byte)'A';
            sbyte promotion = (sbyte)'A';
            chessBoard.movesCount++;
            SendPlayerMove(new cMove(from, from, promotion), chessBoard.movesCount, 100, PlayerMoveType.undo);
        }
        chessBoard.playerMove = true;
        Singleton<cHud>.Instance.SetUndoMove(true);
        Singleton<cChessSet>.Instance.ConsumeUndo();
        Singleton<cHud>.Instance.UpdateUndoCount();

    }

    /// <summary>
    /// Mirror of RevertLastMove for the receiving side. The turn is judged from this side, and the
    /// sender's move count is adopted so that both boards agree. The turn then passes to the
    /// opponent.
    /// </summary>
    void PerformOpponentUndo(int moveCount)
    {
        if (!chessBoard.playerMove)
            chessBoard.RevertLastMove(2);
        else
            chessBoard.RevertLastMove(1);

        chessBoard.movesCount = moveCount;
        chessBoard.playerMove = false;

        Singleton<cHud>.Instance.SetUndoMove(false);
    }
    #endregion



    /// <summary>
    /// Tutorial games end only by checkmate, and other results are dropped. The board is locked for
    /// input first. A second call is logged as an error but still overwrites the result and reopens
    /// the game-over screen.
    /// </summary>
    public void GameResult(MatchResult result, MatchResultType resultType)
    {
        if (tutorial.isTutorialMode)
        {
            if (resultType != MatchResultType.CheckMate)
            {
                return;
            }
        }
        chessBoard.playerMove = false;
        if (gameState == GameState.GameOver)
        {
            Debug.LogError("Game result called again ");
        }
        matchResult = result;
        matchResultType = resultType;
        gameState = GameState.GameOver;

        if (tutorial.isTutorialMode)
        {
            tutorial.Checkmate();
        }
        Singleton<cGameOver>.Instance.Open();
        StopGame();
    }

    /// <summary>
    /// Adds a loss and removes the trophy amount from the Elo calculator, given both players'
    /// trophies and false.
    /// </summary>
    public void PlayerLostMatchDetection()
    {
        Singleton<cPlayer>.Instance.IncrementGamesLost();
        int rating = Singleton<cEloRating>.Instance.TrophiesCalculate(Singleton<cPlayer>.Instance.player.Trophies, Singleton<cPlayer>.Instance.opponent.Trophies, false);
        Singleton<cPlayer>.Instance.DeductTrophois(rating);
    }

    /// <summary>
    /// Applies a result the opponent reported, only while play or pre-play is running. Once
    /// GameResult sets GameOver, later reports are ignored. Codes: 0 is a loss, 1 a win and 2 a
    /// draw. -1 or any other code changes nothing.
    /// </summary>
    public void OpponentMatchResult(int opponentMatchResult, int matchResultType)
    {
        if (gameState == GameState.GamePlay || gameState == GameState.PreGamePlay)
        {
            if (opponentMatchResult != -1)
            {
                if (opponentMatchResult == 0)
                {
                    GameResult(MatchResult.PlayerLost, GetOpponentMatchResultType(matchResultType));
                }
                else if (opponentMatchResult == 1)
                {
                    GameResult(MatchResult.PlayerWon, GetOpponentMatchResultType(matchResultType));
                }
                else if (opponentMatchResult == 2)
                {
                    GameResult(MatchResult.Draw, GetOpponentMatchResultType(matchResultType));
                }
            }
        }
    }
    /// <summary>
    /// Maps the wire code of a result type to the enum. Codes outside 0 to 6 give None.
    /// </summary>
    MatchResultType GetOpponentMatchResultType(int matchResultType)
    {

        if (matchResultType == 2)
        {
            return MatchResultType.CheckMate;
        }
        else if (matchResultType == 0)
        {
            return MatchResultType.OpponentTimeOver;
        }
        else if (matchResultType == 1)
        {
            return MatchResultType.PlayerTimeOver;
        }
        else if (matchResultType == 3)
        {
            return MatchResultType.Disconnected;
        }
        else if (matchResultType == 5)
        {
            return MatchResultType.StaleMate;
        }
        else if (matchResultType == 4)
        {
            return MatchResultType.Hacking;
        }
        else if (matchResultType == 6)
        {
            return MatchResultType.RepeatMoves;
        }
        return MatchResultType.None;
    }

    #region MANAGE THINGS 
    /// <summary>
    /// Stops the clock and clears both disconnect counters, so the next match starts its timing
    /// from zero.
    /// </summary>
    void StopGame()
    {
        if (isTimerOn)
        {
            StopTimer();
        }
        playerDisconnectTime = opponentDisconnectTime = 0;
    }

    /// <summary>
    /// Tears down the match visuals and destroys the board, then returns to the main background.
    /// LoadMatchMaking must create a new board before the next match.
    /// </summary>
    public void EndGame()
    {
        if (isTimerOn)
        {
            StopTimer();
        }
        Singleton<cHud>.Instance.Close();
        chessBoard.Close();
        DestroyChessBoard();
        Singleton<cMainHud>.Instance.ActiveBackground();
        Singleton<cViewStack>.Instance.RemoveLastState();

    }

    /// <summary>
    /// Resets the per-match fields. Setting the opponent to None sends the watchdog back to its
    /// pre-match branch.
    /// </summary>
    public void LeaveGame()
    {
        Singleton<cNetwork>.Instance.LeaveGame();
        isOfflineMode = false;
        matchResult = MatchResult.None;
        matchResultType = MatchResultType.None;
        GameOpponentStateChanged(GameConnectionState.None);
        Singleton<cMainHud>.Instance.ActiveMainHud();
    }

    void DestroyChessBoard()
    {
        UnityEngine.Object.Destroy(chessBoard.gameObject);
    }
    #endregion
    #region CHAT THINGS 
    public void SendPlayerSelectedPiece(int index)
    {
        if (!isOfflineMode)
        {
            Singleton<cNetwork>.Instance.SendPlayerSelectedPiece(index);
        }
    }

    /// <summary>
    /// The remote selection is animated only while it is not the local player's turn.
    /// </summary>
    public void ReceiveOpponentSelectedPiece(int pieceSelectedIndex)
    {
        if (!chessBoard.PlayerCanMove)
        {
            chessBoard.OpponentThinkingAnimation(pieceSelectedIndex);
        }
    }

    public void SendPlayerChatMessage(string chatMessage)
    {
        if (!isOfflineMode)
        {
            Singleton<cNetwork>.Instance.SendPlayerChatMessage(chatMessage);
        }
    }

    /// <summary>
    /// Chat goes to the matchmaking screen or the in-game HUD, depending on where the player is.
    /// </summary>
    public void ReceiveOpponentChatMessage(string chatMessage)
    {
        if (gameState == GameState.MatchMaking)
        {
            Singleton<cMatchMaking>.Instance.ShowOpponentChatMessage(chatMessage);
        }
        else
        {
            Singleton<cHud>.Instance.ShowOpponentChatMessage(chatMessage);
        }
    }
    #endregion
    /// <summary>
    /// The sign of the piece type is compared with the player's colour. A positive type while
    /// white, or a negative one while black, goes to the opponent tray, so type 3 with the player
    /// on white calls SetOpponentDeadPiece.
    /// </summary>
    public void PieceDead(cChessPiece.Type piece)
    {
        if (((int)piece > 0 && isPlayerOwnWhite) || ((int)piece < 0 && !isPlayerOwnWhite))
        {
            Singleton<cHud>.Instance.SetOpponentDeadPiece((int)piece, isPlayerOwnWhite);

        }
        else
        {
            Singleton<cHud>.Instance.SetPlayerDeadPiece((int)piece, isPlayerOwnWhite);
        }
    }
    public void ResetDeadPieces()
    {
        Singleton<cHud>.Instance.ResetOpponentDeadPiece();
        Singleton<cHud>.Instance.ResetPlayerDeadPiece();
    }


    #region ERROR HANDLING
    /// <summary>
    /// Background time during play counts as offline time. With 25 seconds away, the 30-second
    /// limit is passed after about 6 more offline ticks.
    /// </summary>
    public void GameResume()
    {
        if (gameState == GameState.GamePlay)
        {
            playerDisconnectTime += network.timePassedInBackground;
        }
    }

    #endregion

    #region RANDOM GAME TYPE
    /// <summary>
    /// The result is worked out by the game-over screen from which side ran out of time.
    /// </summary>
    public void TimeOver(bool isPlayerTimeOver)
    {
        MatchResultType resultType;
        if (isPlayerTimeOver)
        {
            resultType = MatchResultType.PlayerTimeOver;
        }
        else
        {
            resultType = MatchResultType.OpponentTimeOver;
        }
        GameResult(Singleton<cGameOver>.Instance.CalculatePoints(resultType), resultType);
    }

    /// <summary>
    /// Rolls 1 to 100. 1–66 gives type 0, 67–76 type 2, 77–90 type 3 and 91–100 type 1, so the
    /// chances are 66%, 10%, 14% and 10%. The value is also stored in randomGametype.
    /// </summary>
    public int GetRandomGameType()
    {
        int random = UnityEngine.Random.Range(1, 101);
        if (random <= 66)
        {
            randomGametype = 0;
        }
        else if (random <= 76)
        {
            randomGametype = 2;
        }
        else if (random <= 90)
        {
            randomGametype = 3;
        }
        else
        {
            randomGametype = 1;
        }
        return randomGametype;
    }

    /// <summary>
    /// Reads the cached string for randomGametype. For type 3 each colour takes a different cached
    /// set: white uses set 1 and black set 2, matching what SetOpponentRandomGameString reads for
    /// the remote side.
    /// </summary>
    string GetPlayerGameString(int type)
    {
        if (randomGametype == 0)
        {
            return playerGameString0;
        }
        else if (randomGametype == 1)
        {
            return playerGameString1;
        }
        else if (randomGametype == 2)
        {
            return playerGameString2;
        }
        else //for type==3 which is asymmetric both sides
        {
            if (isPlayerOwnWhite)
            {
                return playerGameString1;
            }
            else
            {
                return playerGameString2;
            }
        }
    }

    /// <summary>
    /// Makes and caches a new setup string. Any type other than 0 or 1 is stored in slot 2.
    /// </summary>
    public string GetPlayerRandomGameString(int type)
    {
        if (type == 0)
        {
            playerGameString0 = Singleton<cRandomGame>.Instance.GetRandomGameString(type);
            return playerGameString0;
        }
        else if (type == 1)
        {
            playerGameString1 = Singleton<cRandomGame>.Instance.GetRandomGameString(type);
            return playerGameString1;
        }
        else
        {
            playerGameString2 = Singleton<cRandomGame>.Instance.GetRandomGameString(type);
            return playerGameString2;
        }
    }
    /// <summary>
    /// White keeps its own type. Black adopts the type white published, so both clients agree on
    /// randomGametype. The remote setup string for that type is then read. If a key is missing,
    /// opponentGameString keeps its earlier value.
    /// </summary>
    void SetOpponentRandomGameString()
    {
        PhotonPlayer opponent = Singleton<cNetwork>.Instance.photonRoom.Opponent;
        object playerRandomGametypeValue;
        int playerRandomGametype = -1;
        int opponentRandomGame = UnityEngine.Random.Range(0, 2);
        if (isPlayerOwnWhite)
        {
            playerRandomGametype = randomGametype;
        }
        else if (opponent.customProperties.TryGetValue(kPhoton.KEY_RANDOM_MODE_GAME_TYPE, out playerRandomGametypeValue))
        {
            playerRandomGametype = int.Parse(playerRandomGametypeValue.ToString());
            randomGametype = playerRandomGametype;
        }
        if (playerRandomGametype == 0)
        {
            object playerRandomGameString0Value;
            if (opponent.customProperties.TryGetValue(kPhoton.KEY_PLAYER_RANDOM_PIECES0, out playerRandomGameString0Value))
            {
                opponentGameString = playerRandomGameString0Value.ToString();
            }
        }
        else if (playerRandomGametype == 1)
        {
            object playerRandomGameString1Value;
            if (opponent.customProperties.TryGetValue(kPhoton.KEY_PLAYER_RANDOM_PIECES1, out playerRandomGameString1Value))
            {
                opponentGameString = playerRandomGameString1Value.ToString();
            }
        }
        else if (playerRandomGametype == 2)
        {
            object playerRandomGameString2Value;
            if (opponent.customProperties.TryGetValue(kPhoton.KEY_PLAYER_RANDOM_PIECES2, out playerRandomGameString2Value))
            {
                opponentGameString = playerRandomGameString2Value.ToString();
            }
        }
        else if (playerRandomGametype == 3)
        {
            // For type 3, black reads white's set-1 string. White, or black when the set-1 key is
            // absent, reads the set-2 string.
            object playerRandomGameString1Value;
            object playerRandomGameString2Value;
            if (!isPlayerOwnWhite && opponent.customProperties.TryGetValue(kPhoton.KEY_PLAYER_RANDOM_PIECES1, out playerRandomGameString1Value))
            {
                opponentGameString = playerRandomGameString1Value.ToString();
            }
            else if (opponent.customProperties.TryGetValue(kPhoton.KEY_PLAYER_RANDOM_PIECES2, out playerRandomGameString2Value))
            {
                opponentGameString = playerRandomGameString2Value.ToString();
            }
        }
    }

    #endregion

    #region SCENARIO MODE
    /// <summary>
    /// Picks a random scenario index and redraws while it equals the last one played. The listCount
    /// check stops an endless loop when the list has one entry. With an empty list, the index stays
    /// at 0.
    /// </summary>
    public int GetSceanrioModeGameIndex()
    {
        int listCount = Singleton<cEconomyReader>.Instance.ScanriosBaseGameList.Count;
        scenarioBasedGameIndex = UnityEngine.Random.Range(0, listCount);
        while (scenarioBasedGameIndex == lastScenarioBasedGame && listCount > 1)
        {
            scenarioBasedGameIndex = UnityEngine.Random.Range(0, listCount);
        }
        return scenarioBasedGameIndex;
    }


    /// <summary>
    /// Only an online player on black copies the index published by the opponent. It is taken only
    /// when it parses as an integer inside the list's range, and otherwise the current index is
    /// kept.
    /// </summary>
    public void SetSceanrioModeGameIndex()
    {
        if (isPlayerOwnWhite || isOfflineMode)
        {
            return;
        }
        PhotonPlayer opponent = Singleton<cNetwork>.Instance.photonRoom.Opponent;
        object playerScenatioModeGameValueIndex;

        if (opponent.customProperties.TryGetValue(kPhoton.KEY_SCENARIO_MODE_GAME_INDEX, out playerScenatioModeGameValueIndex))
        {
            int parsedIndex;
            if (playerScenatioModeGameValueIndex != null
                && int.TryParse(playerScenatioModeGameValueIndex.ToString(), out parsedIndex)
                && parsedIndex >= 0
                && parsedIndex < Singleton<cEconomyReader>.Instance.ScanriosBaseGameList.Count)
            {
                scenarioBasedGameIndex = parsedIndex;
            }
        }
    }
    #endregion
    /// <summary>
    /// Passes the 2D/3D view switch to the board, with fastForwardAnimation to skip the transition
    /// animation.
    /// </summary>
    public void Change2D3DConvertion(bool fastForwardAnimation = false)
    {
        chessBoard.DoConvertion(fastForwardAnimation);
    }
}
