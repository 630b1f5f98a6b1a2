// Stand-in for Unity Ads: no video is played. Show logs the placement and answers at once with
// result, which the host may set; Finished unless set.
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
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId) { }

        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placementId + ", " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
