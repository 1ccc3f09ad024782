/*
 * Holds Facebook constants: the Graph API query for the player's profile fields and the login read
 * permissions.
 */
using System.Collections;
using System.Collections.Generic;

public class kFacebook{
	public const string kFBAPPID = ""; //YOUR APP ID GOES HERE
	public const string kFBMEAPIURL = "/me?fields=name,first_name,id,picture.type(large),email";
	public static IEnumerable<string> KLOGINPERMISSION = new [] { "email","user_friends" };
}
