/*
 * Holds the PlayFab constants. kTitleID is the title sent with the login request in
 * cPlayfabServer.
 */
using UnityEngine;

public class kPlayfabServer : MonoBehaviour
{
	public const string kTitleID = "YOUR_PLAYFAB_TITLE_ID";
	
	public const string kGameMetaFileNameKey = "";
}
