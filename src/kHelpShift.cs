/*
 * Holds the support SDK's API key, domain name and app ID as constants.
 */
using UnityEngine;

public class kHelpShift 
{
	public const string kAPIKey = "YOUR_HELPSHIFT_API_KEY";
	public const string kDomainName = "support.example";
	public const string kAppID = "YOUR_HELPSHIFT_APP_ID";

}
