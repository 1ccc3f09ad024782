/*
 * Holds references to the profile dialog's interface elements, set in the inspector. cPlayerView
 * writes stat values into the plain fields and fixed labels into the fields ending in Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class rPlayer : MonoBehaviour
{
	public Transform parent;
	public RawImage playerProfilePic;
	public Text gamesWon;
	public Text gamesWonText;
	public Text gamesLost;
	public Text gamesLostText;
	public Text winPercentage;
	public Text winPercentageText;
	public Text totalWinningCoins;
	public Text winningStreak;
	public Text winningStreakText;
	public Text level;
	public Text rank;
	public Text rankText;

	/// <summary>
	/// PlayerName starts with a capital letter, unlike the other fields.
	/// </summary>
	public Text PlayerName;

	public Text gamesDraw;
	public Text gamesDrawText;
	
	public Text checkmate;
	public Text checkmateText;
	
	public Text totalMatches;
	public Text totalMatchesText;

	/// <summary>
	/// cPlayerView writes the trophy count into this field.
	/// </summary>
	public Text tropies;

}
