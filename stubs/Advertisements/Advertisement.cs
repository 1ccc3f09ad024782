// Stand-in for the engine's ads module (UnityEngine.Advertisements): every zone is ready, and an ad that is shown
// plays to the end, calling back Finished in the loop.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>The zones of the ads shown, in order.</summary>
        public static List<string> Shown { get; } = new List<string>();

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Shown.Add(placementId);
            Debug.Log("Ads: shown " + placementId);
            InLoop.Post(() => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
