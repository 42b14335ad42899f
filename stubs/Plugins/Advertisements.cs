// Stand-in for Unity Ads (UnityEngine.Advertisements, an ad service); not the real thing.
// Show prints that the ad plays and calls back on a later frame with ResultForTest: Skipped unless a test sets it,
// so nothing is rewarded for an ad nobody watched.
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
        public static ShowResult ResultForTest = ShowResult.Skipped;

        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("[Advertisement] initialized " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[Advertisement] ad plays: " + placementId);
            AdPlayer player = new GameObject("AdPlayer").AddComponent<AdPlayer>();
            player.shownFrame = Time.frameCount;
            player.options = options;
        }
    }

    public class AdPlayer : MonoBehaviour
    {
        public int shownFrame;
        public ShowOptions options;

        void Update()
        {
            if (Time.frameCount == shownFrame)
                return;
            Destroy(gameObject);
            Debug.Log("[Advertisement] ad result: " + Advertisement.ResultForTest);
            options.resultCallback(Advertisement.ResultForTest);
        }
    }
}
