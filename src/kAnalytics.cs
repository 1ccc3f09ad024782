/*
 * Holds string constants shared by the analytics wrappers: currency and cart values, event-name
 * prefixes, value suffixes and Adjust event tokens.
 */
using UnityEngine;

public class kAnalytics : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Currency code for both GameAnalytics business events and Adjust revenue.
    /// </summary>
    public const string CURRENCY_USD = "USD";
    public const string PRODUCT_TYPE_STANDARD = "";
    public const string CART_STANDARD = "Shop";

    /// <summary>
    /// Prefixes end in a colon because cAnalytics.LogEvent appends the data string directly:
    /// kCoinsMarketOpenWithSender with kDialog gives CoinsMarketOpen:Sender:Dialog.
    /// </summary>
    public const string kGameStartWithRoomNumber = "GameStart:RoomNumber:";

    public const string kMatchFoundWithType = "MatchMaking:MatchType:";
    public const string kMatchFoundWithTrophies = "MatchType:Trophies:";

    public const string kMarketOpen = "MarketOpen";
    public const string kGameEndWithResult = "GameEnd:EndType:";

    public const string kSubMarketOpenWithType = "SubMarketOpen:MarketType:";
    public const string kCoinsMarketOpenWithSender = "CoinsMarketOpen:Sender:";
    public const string kGemsMarketOpenWithSender = "GemsMarketOpen:Sender:";

    public const string kAcquiredPlayerWithResult = "AcquiredPlayer:Result:";

    /// <summary>
    /// Suffix values passed as the data part of those events, such as the sender or the game-end
    /// type.
    /// </summary>
    public const string kMarket = "Market";
    public const string kHud = "HUD";
    public const string kDialog = "Dialog";

    public const string kWins = "Win";
    public const string kLoss = "Loss";
    public const string kCoins = "Coins";
    public const string kGems = "Gems";
    public const string kPieces = "Pieces";
    public const string kChat = "Chat";

    public const string kCheckmate = "Checkmate";
    public const string kTimeover = "Timeover";
    public const string kDisconnect = "Disconnect";
    public const string kResign = "Resign";
    public const string kDraw = "Draw";
    public const string kHacking = "Hacking";
    public const string kStalemate = "Stalemate";

    public const string kAI = "AI";
    public const string kRealPlayer = "RealPlayer";

    /// <summary>
    /// Event tokens passed to AdjustEvent; kInappSuccessAdjust is the one cAdjust.LogTransaction
    /// sends with revenue.
    /// </summary>
    public const string kActivatedUserAdjust = "owzrgo";
    public const string kInappClickedAdjust = "iirhhe";
    public const string kInappSuccessAdjust = "jcfjmx";
    #endregion
}
