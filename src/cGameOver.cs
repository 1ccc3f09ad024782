/*
 * Settles a finished match. CalculatePoints picks the winner from the HUD points with a time
 * penalty: on the player on PlayerTimeOver, on the opponent otherwise. Open shows the matching
 * game-over view and logs analytics, reading the result and type already stored on cGame, so those
 * must be set before it runs. EndGame then destroys the view through Close before ending the game
 * and showing the result.
 */
using UnityEngine;

/// <summary>
/// Crosses the network as its number (cNetwork), which cGame.GetOpponentMatchResultType reads from
/// the sender's side: the sender's own time-over (0) arrives as the opponent's (1).
/// </summary>
public enum MatchResultType
{
    None = -1,
    CheckMate = 2,
    StaleMate = 5,
    OpponentTimeOver = 1,
    Disconnected = 3,
    RepeatMoves = 6,
    Hacking = 4,
    PlayerTimeOver = 0
}

public enum MatchResult{
    None = -1,
    PlayerWon,
    PlayerLost,
    Draw
}

public class cGameOver : Singleton<cGameOver>
{
    cGameOverView  gameOverView;

    public int playerPoints;
    public int opponentPoints;
    /// <summary>
    /// Fixed penalty, subtracted in CalculatePoints before the time-based extra penalty.
    /// </summary>
    public int paneltyPoints = 10;
    public int extraPanelty;

    cGame gameInstance;

    public void Open(){

        gameOverView = new cGameOverView();
        gameOverView.Open();

        gameInstance = Singleton<cGame>.Instance;
        // Only a first game, with no games played yet, that ends in a win or loss sends the
        // acquisition events. A draw sends none.
        if(Singleton<cPlayer>.Instance.GetTotalPlayedGames() == 0 && gameInstance.matchResult == MatchResult.PlayerWon){
            Singleton<cAnalytics>.Instance.LogAdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
            Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kAcquiredPlayerWithResult, kAnalytics.kWins);
        
        }else if(Singleton<cPlayer>.Instance.GetTotalPlayedGames() == 0 && gameInstance.matchResult == MatchResult.PlayerLost){
            Singleton<cAnalytics>.Instance.LogAdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
            Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kAcquiredPlayerWithResult, kAnalytics.kLoss);
        }

        // Only these pairings call a view method: a win or loss by checkmate, by either time-over
        // or by disconnection, and a draw by stalemate, hacking or repeated moves.
        if(gameInstance.matchResult == MatchResult.PlayerWon || gameInstance.matchResult == MatchResult.PlayerLost){
            if(gameInstance.matchResultType == MatchResultType.CheckMate){
                Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kGameEndWithResult, kAnalytics.kCheckmate);
                gameOverView.CheckMate();
            }else if(gameInstance.matchResultType == MatchResultType.OpponentTimeOver || gameInstance.matchResultType == MatchResultType.PlayerTimeOver){
                Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kGameEndWithResult, kAnalytics.kTimeover);
                gameOverView.TimeOver();
            }else if(gameInstance.matchResultType == MatchResultType.Disconnected){
                Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kGameEndWithResult, kAnalytics.kDisconnect);
                Singleton<cHud>.Instance.HideReconnectingDialog();
                gameOverView.Disconnected();
            }
        }else if(gameInstance.matchResult == MatchResult.Draw){
            if(gameInstance.matchResultType == MatchResultType.StaleMate){
                Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kGameEndWithResult, kAnalytics.kStalemate);
                gameOverView.StaleMate();
            }else if(gameInstance.matchResultType == MatchResultType.Hacking){
                Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kGameEndWithResult, kAnalytics.kHacking);
                gameOverView.GameHacked();
            }else if(gameInstance.matchResultType == MatchResultType.RepeatMoves){
                Singleton<cAnalytics>.Instance.LogEvent(kAnalytics.kGameEndWithResult, kAnalytics.kDraw);
                gameOverView.RepeatMoves();
            }
        }

        // Runs for every result, closing any open confirmation dialog and the settings screen.
        Singleton<cCommonDialog>.Instance.CloseConfirmationDialogIfOpened();
        Singleton<cSettings>.Instance.Close();
    }

    public MatchResult CalculatePoints(MatchResultType resultType)
    {
        MatchResult result = MatchResult.None;

        playerPoints = Singleton<cHud>.Instance.GetPoints(true);
        opponentPoints = Singleton<cHud>.Instance.GetPoints(false);

        int playerScore = 0;
        int opponentScore = 0;

        // On the player's time-over the player's points lose the fixed penalty plus 0.034 per unit of the
        // opponent's remaining time; example: 100 points, 300 time: 100 - 10 - 10 = 80 against the
        // opponent's points.
        if(resultType == MatchResultType.PlayerTimeOver)
        {
            extraPanelty = (int)(Singleton<cHud>.Instance.GetOpponentGameTime()  * 0.034f);
            playerScore = playerPoints - paneltyPoints - extraPanelty;
            if(playerScore > opponentPoints)
            {
                result = MatchResult.PlayerWon;
            }else
            {
                result = MatchResult.PlayerLost;
            }
        }else{
            // Every other result type penalises the opponent using the player's remaining time.
            // Example: opponent 90 points, player time 200 gives 200 * 0.034 = 6.8, cast to 6, so
            // 90 - 10 - 6 = 74. The player wins with 80, and also on a tie, whereas in the
            // time-over branch a tie counts as a loss.
            extraPanelty = (int)(Singleton<cHud>.Instance.GetPlayerGameTime()  * 0.034f);
            opponentScore = opponentPoints - paneltyPoints - extraPanelty;
            if(opponentScore > playerPoints)
            {
                result = MatchResult.PlayerLost;
            }else
            {
                result = MatchResult.PlayerWon;
            }
        }
        return result;
    }

    /// <summary>
    /// Close runs first so the view is destroyed before cGame ends the game and matchmaking shows
    /// the result.
    /// </summary>
    public void EndGame()
    {
        Close();
        Singleton<cGame>.Instance.EndGame();
        Singleton<cMatchMaking>.Instance.ShowResult();
    }

    public void Close(){

        // Clears the point fields so the next match starts from zero. Requires Open to have
        // created the view.
        playerPoints = 0;
        opponentPoints = 0;
        extraPanelty = 0;
        Destroy(gameOverView.gameOverRef.gameObject);
    }
}
