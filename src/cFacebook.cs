/*
 * Starts the Facebook SDK, logs the user in if needed, reads the player's ID, name and picture URL
 * from the Graph API, and downloads the picture. Control runs from Open to FB.Init to
 * OnInitComplete. From there it goes straight to GetUserInfo if already logged in, or through the
 * login callback first. The info callback fills cPlayer and starts a coroutine whose success
 * raises playerFBDataReceived. Opponent pictures use a separate coroutine that fills cPlayer's
 * opponent and raises opponentProfilePictureDownloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Facebook.Unity;
using Facebook.MiniJSON;

public class cFacebook : Singleton<cFacebook>
{
    public UnityEvent playerFBDataReceived = new UnityEvent();
    public UnityEvent opponentProfilePictureDownloaded = new UnityEvent();

    public void Open(){
        Initilize();
    }

    public void Close(){

    }

	public void Initilize(){
		FB.Init(OnInitComplete, OnHideUnity);
	}

	void OnInitComplete()
	{
		if(IsUserLogin())
		{
			GetUserInfo();
		}else
		{
			LoginUser();
		}
	}

	void OnHideUnity(bool isGameShown)
	{
	}

	bool IsUserLogin()
	{
		return FB.IsLoggedIn;
	}

	void LoginUser()
	{
		FB.LogInWithReadPermissions(kFacebook.KLOGINPERMISSION, LoginCallBackSuccess);
	}

    /// <summary>
    /// Errors and cancellations are ignored. Only a successful login grants cPlayer's Facebook
    /// reward, so a session already logged in at init skips the reward.
    /// </summary>
    void LoginCallBackSuccess(ILoginResult loginResult)
    {
        if (loginResult.Error != null)
        {
        }
        else if (loginResult.Cancelled)
        {
        }
        else
        {
            Singleton<cPlayer>.Instance.GiveFacebookReward();
            GetUserInfo();
        }
    }

    void GetUserInfo()
    {
        FB.API(kFacebook.kFBMEAPIURL, HttpMethod.GET, GetUsersFbInfoCallback);
    }

    void GetUsersFbInfoCallback(IGraphResult infoResult)
    {
        if (infoResult.Error == null)
        {
            // MiniJSON turns the raw reply into nested dictionaries. A missing picture or data key
            // skips the picture step, and a missing url sets an empty URL with no download.
            var dataDictionary = Json.Deserialize(infoResult.RawResult) as Dictionary<string, object>;

            if (dataDictionary == null)
            {
                return;
            }
            Singleton<cPlayer>.Instance.player.UserId = GetStringFromDict(dataDictionary, "id");
            Singleton<cPlayer>.Instance.SetPlayerName(GetStringFromDict(dataDictionary, "name"));
            

            if (dataDictionary.ContainsKey("picture"))
            {
                var pictureDataDict = dataDictionary["picture"] as Dictionary<string, object>;
                if (pictureDataDict != null && pictureDataDict.ContainsKey("data"))
                {
                    var fbPictureData = pictureDataDict["data"] as Dictionary<string, object>;

                    string profilePictureUrl = GetStringFromDict(fbPictureData, "url");

                    Singleton<cPlayer>.Instance.SetPictureURL(profilePictureUrl);

                    if (!string.IsNullOrEmpty(profilePictureUrl))
                    {
                        DownloadImage(profilePictureUrl);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns string.Empty, never null, for a null dictionary, a missing key or a null value, so
    /// nested lookups can be passed straight in.
    /// </summary>
    public static string GetStringFromDict(Dictionary<string, object> dict, string key)
    {
        object value;
        if (dict != null && dict.TryGetValue(key, out value) && value != null)
        {
            return value.ToString();
        }
        return string.Empty;
    }

    public void DownloadImage(string url)
    {
        StartCoroutine(FetchProfilePicture(url));
    }

	public void DownloadOpponentPicture(string url)
    {
        StartCoroutine(FetchOpponentProfilePicture(url));
    }

    IEnumerator FetchProfilePicture(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        // WWW signals success with a null or empty error string. On failure only an error is
        // logged and no event is raised.
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Image downloaded");
            Singleton<cPlayer>.Instance.player.Picture = www.texture;
            playerFBDataReceived.Invoke();
        }else
        {
            Debug.LogError("Unable to download player Picture");
        }
    }

    IEnumerator FetchOpponentProfilePicture(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Image downloaded");
            Singleton<cPlayer>.Instance.opponent.Picture = www.texture;
            opponentProfilePictureDownloaded.Invoke();
        }else
        {
            Debug.LogError("Unable to download Opponent Picture");
        }
    }
}
