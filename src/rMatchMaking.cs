/*
 * Holds references to the matchmaking screen's interface elements. These are public fields on a
 * MonoBehaviour, so Unity fills them from the scene or prefab. The fields fall into groups: the
 * player and opponent info panels, animated bet coin piles and their end points, result displays
 * for XP, trophies and coins, the chat bubbles and chat dialog, and the buttons. Controllers read
 * these references to set text and to animate transforms.
 */
using UnityEngine;
using UnityEngine.UI;

public class rMatchMaking : MonoBehaviour
{
	public Text playerName, playerTrophies;
	public RawImage playerPicture;
	public Text playerLevel;
	public Image playerChessPiece;

	public Text opponentName, opponentTrophies;
	public RawImage opponentPicture, opponentRandomPicture;
	public Image opponentPieceImage;
	public Text opponentLevel;
	public Image opponentChessPiece;
	public Text matchmakingStatus;
	public Text prizeText;

	/// <summary>
	/// This array of opponent piece objects sits next to the single opponentChessPiece image.
	/// </summary>
	public GameObject[] opponentPieces;

	public Transform playerInfo, playerPiece, opponentInfo, opponentPiece, logo, vs, prize;

	public TweenRotation coinsGlow;
	public GameObject instantGlow;

	/// <summary>
	/// Each side has a coin stack root, an end point for its animation, and matching lists of coin
	/// transforms and images.
	/// </summary>
	public Transform playerBetCoins;
	public Transform playerCoinsEndPosition;
	public Transform[] playerBetCoinsList;
	public Image[] playerBetCoinsimagesList;

	public Transform opponentBetCoins;
	public Transform opponentCoinsEndPosition;
	public Transform[] opponentBetCoinsList;
	public Image[] opponentBetCoinsimagesList;
	public GameObject instantRoundGlow;
	public Image titleImage;
	public Sprite[] titleSprites;

	public Transform playerObject;
	public Transform opponentObject;

	/// <summary>
	/// These shared coin piles fly toward one of the two end points below.
	/// </summary>
	public Transform[] betCoinsPiles;
	public Image[] betCoinsImagesList;
	public Transform opponentPilesEndPoint;
	public Transform playerPilesEndPoint;

	public GameObject playerWinnerItems, opponentWinnerItems;
	public GameObject prizeGlow;

	public Transform doneButton;
	public Text doneText;

	public Transform chatButton;
	public Text chatText;

	public Transform rematchButton;
	public Text rematchText;

	/// <summary>
	/// The XP result bar has both a Slider and the fill's RectTransform, plus a text field for the
	/// level number.
	/// </summary>
	public Transform xpBarObject;
	public Slider xpBar;
	public RectTransform xpFillerRect;
	public Transform xpBarChildObject;
	public Text xpBarLevelNo;

	public Text trophies;
	public Transform trophiesObject;
	public Transform trophiesChildObject;

	public Text coins;
	public Transform coinsObject;
	public Transform coinsChildObject;

	public Text playerChatMessageText, opponentChatMessageText;
	public GameObject playerChatMessageObject, opponentChatMessageObject;
	public RectTransform playerChatMessageBG, opponentChatMessageBG;

	/// <summary>
	/// Floating text and transforms for the coins, trophies and XP gained.
	/// </summary>
	public Text coinsAnimatedText, trophiesAnimatedText, xpAnimatedText;
	public Transform coinsAnimatedObject, trophiesAnimatedObject, xpAnimatedObject;

	public GameObject resultObjects;

	public GameObject chat;
	public GameObject chatContentContainer;
	public GameObject chatMessageObject;
	public RectTransform chatScrollerRect, chatScrollBarRect, chatDialogRect;

	public Transform[] winCoins;
	public Image[] winCoinsImagesList;
	public Transform avatarEndPoint, coinsEndPoint;
	public Transform closeBtn;
	public Transform bgContainer;


}
