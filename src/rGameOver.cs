/*
 * Holds the game-over prefab's UI references as public serialized fields; cGameOverView gets this
 * component from the spawned prefab and positions, fills and animates these objects.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class rGameOver: MonoBehaviour
{
	public GameObject BG;
	public Text gameOverText;

	public Transform playerObject;


	public GameObject disconnected;
	public Text gameStatusText;
	public Transform gameStatus;

	public Transform checkMate;
	public Transform blade;
	public Image bladeImage;

	public GameObject TimesUp;
	/// <summary>
	/// Profile cards that the time-over animation slides between x ±600 and the centre.
	/// </summary>
	public Transform player, opponent;

	/// <summary>
	/// Value texts show the counted numbers; the Points texts hold the fixed "Points :" labels.
	/// </summary>
	public Text playerPointsValue,PlayerPointsText, opponentPointsValue,opponentPointsText;
	public Text playerName, opponentName;
	public Text playerLevel, opponentLevel;
	public RawImage playerProfilePicture, opponentProfilePicture;
	public Text PlayerTrophies, opponentTrophies;

	public Text playerPenaltyPoints, opponentPenaltyPoints;
	public Transform playerPaneltyObject, opponentPaneltyObject;
	/// <summary>
	/// Moves opposite to gameOverTextObject, entering from -600 while the text enters from 600.
	/// </summary>
	public Transform blur;
	public Transform gameOverTextObject, gameOverTextParent;
	public GameObject instantGlow;

	public Text playerTimePenaltyText;
	public Text OpponentTimePenaltyText;

	public GameObject checkMateBonusObject;
	public Transform[] coins;
	public Transform[] coinsImages;
	public Transform prizeMoveDestination;
	public Text checkMateBonusText;
	public Text prizeValue;

}
