/*
 * Wraps Unity Ads rewarded video: a video is shown only when the placement is ready, and the
 * reward is granted through cAds.GiveRewards only on a Finished result, so skipped or failed views
 * pay nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class cUnityAds 
{
    public cUnityAds()
    {

    }

    public void Open()
    {

    }

    public void Close()
    {

    }

    public void ShowAds()
    {
        if (Advertisement.IsReady(kAds.kUnityZoneId))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(kAds.kUnityZoneId, options);
        }
    }

    public void PreLoadAds()
    {
    }

    public void GiveRewards()
    {
        Singleton<cAds>.Instance.GiveRewards();
    }

    public bool isAdsAvailable()
    {
        return Advertisement.IsReady(kAds.kUnityZoneId);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            GiveRewards();
        }
    }
}
