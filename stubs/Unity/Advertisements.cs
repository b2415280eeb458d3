// Stand-in for Unity Ads, an ad service that is not rebuilt here: an ad is always ready, showing one prints it,
// and a shown ad with a callback reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;
        public static void Show(string placementId) => Console.WriteLine("Ad: " + placementId);
        public static void Show(string placementId, ShowOptions options)
        {
            Show(placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
