/*
 * Holds scene references for the in-game HUD and has no logic of its own. Unity serializes the
 * public fields and the inspector assigns them, so any field left unassigned is null for whatever
 * code reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class rHud : MonoBehaviour 
{
    /// <summary>
    /// The opponent block below mirrors these player fields one for one, in the same order.
    /// </summary>
    public Text playerName;
    public Text playerGameTimeLeft;
    public GameObject playerBonusTimer;
    public Text playerBonusTime;
    public RawImage playerProfileImage;
    public Image PlayerTurnTimeLeft;
    public Text playerTrophies;
    public Image playerProfileBg;
    public Image playerTurnGlow;

    public Text opponentName;
    public Text opponentGameTimeLeft;
    public GameObject opponentBonusTimer;
    public Text opponentBonusTime;
    public RawImage opponentProfileImage;
    public Image opponentTurnTimeLeft;
    public Text opponentTrophies;
    public Image opponentProfileBg;
    public Image opponentTurnGlow;

    public Text betAmount;

    /// <summary>
    /// Score and piece displays for each side. Nothing here ties together the lengths of the
    /// pieces, count and sprite arrays; the inspector sets each one.
    /// </summary>
    public Text playerPoints;
    public Image[] playerPieces;
    public Text[] playerPiecesCount;
    public Text opponentPoints;
    public Image[] opponentPieces;
    public Text[] opponentPiecesCount;

    public Sprite[] blackPieces;
    public Sprite[] transparentPieces;
    public Sprite[] whitePieces;

    public Button undoBtn;
    public Button hintBtn;
    public Button gameTypeBtn;
    public Text undoCount;
    public Text hintCount;

    public Image topLeftHeaderBG;
    public Image topRightHeaderBG;
    public Image topLeftHeader;
    public Image topRightHeader;
    public Image starHeaderGlowLeft;
    public Image starHeaderGlowRight;
    public Image roomTitle;

    /// <summary>
    /// These arrays group sprites and colors; which index is used is decided by the code that reads
    /// them.
    /// </summary>
    public Sprite[] headerBGSprites;
    public Sprite[] headerSprites;
    public Sprite[] roomHeaderTitle;
    public Color[] headerStarGlowColor;

    public Transform vs;
    public Transform player;
    public Transform opponent;
    /// <summary>
    /// Renaming any public field, including this one as spelled, makes Unity drop its inspector
    /// assignment unless the old name is kept with FormerlySerializedAs.
    /// </summary>
    public Transform undoAndHintObiects;
    public Transform settingObjects;
    public Transform deadPieces;
    public Transform vsCoins;

    /// <summary>
    /// The reconnecting and chat-message groups again come in player and opponent pairs.
    /// </summary>
    public GameObject Reconnecting;
    public Text remainingTime;
    public Text playerReconnectingText;
    public Text opponentReconnectingText;
    public GameObject playerReconnectingGameObject;
    public GameObject opponentReconnectingGameObject;
    public GameObject[] wifiList;

    public GameObject floatingTextObject;
    public Text floatingText;

    public GameObject floatingPointsObject;
    public Text floatingPointsText;

    public Text timeIndicatorText;
    public Transform timeIndicatorObject;

    public GameObject blurTextObject;
    public Transform blur;
    public Transform blurTextTransform;
    public Text blurText;
    public GameObject darkBg;
    public Text timeDecreaseFactor;
    public Text TurnIndicator;

    public Text hintText;
    public Text undoText;
    public Text chatText;
    public Text resignText;
    public GameObject hintNotification;
    public GameObject undoNotification;

    public GameObject reviewTimeObject;
    public GameObject startGameTimeObject;
    public Text reviewTimeText;
    public Text gameStartTimeText;

    public Text playerChatMessageText;
    public Text opponentChatMessageText;

    public GameObject playerChatMessageObject;
    public GameObject opponentChatMessageObject;

    public RectTransform playerChatMessageBG;
    public RectTransform opponentChatMessageBG;

    public GameObject chatDialog;
    public GameObject chatContentContainer;
    public GameObject chatMessageObject;
    public RectTransform chatScrollerRect;
    public RectTransform chatScrollBarRect;
    public RectTransform chatDialogRect;

    public Text gameStatus;

    public Transform trainer;
    public Transform tutorialPlayer;
    public RawImage trainerProfileImage;
    public Text trainerName;
    public Text tutorialPlayerName;
    public GameObject buttonsRightGlow;

    /// <summary>
    /// Two separate transform and image pairs; the second pair carries the OnHint suffix.
    /// </summary>
    public Transform animatedCircle;
    public Image animatedCicleImage;

    public Transform animatedCircleOnHint;
    public Image animatedCicleImageOnHint;
}
