/*
 * Grants a fixed coin reward for finished rewarded videos through the cUnityAds wrapper; Open must
 * run first, since the wrapper is only created there.
 */
using UnityEngine;

public class kAds
{
    /// <summary>
    /// Placement id used both for the readiness check and for Show.
    /// </summary>
    public const string kUnityZoneId = "rewardedVideo";

    public const int kAdsReward = 1000;
}

public class cAds : Singleton<cAds>
{
    cUnityAds unityAds;
    bool isAdsAvailable = true;
    public cAds()
    {

    }
    public void Open()
    {
        unityAds = new cUnityAds();
    }

    public void Close()
    {
       
    }

    public void ShowAds()
    {
        if (IsAdsAvailable())
        {
            unityAds.ShowAds();
        }
    }

    public void PreLoadAds()
    {
    }

    public bool IsAdsAvailable()
    {
        return unityAds.isAdsAvailable();
    }

    public void GiveRewards()
    {
        // Credits the coins first, then updates the HUD and both ad entries.
        Singleton<cPlayer>.Instance.AddCoins(kAds.kAdsReward);
        Singleton<cMainHud>.Instance.ShowReward(kAds.kAdsReward, true, "REWARD", 0.07f, true, true);
        Singleton<cMainHud>.Instance.AddCoinsAnimation(kAds.kAdsReward, 1f, 1.2f);
        Singleton<cMainMarket>.Instance.SetAdsObject();
        Singleton<cRoomSelection>.Instance.SetAdsObject();
}
}
