// Stand-in for Unity Ads (UnityEngine.Advertisements; the ad service is not rebuilt): an ad is always ready, plays for one frame and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get { return player != null; } }

        static AdPlayer player;

        public static void Initialize(string appId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Unity Ads: showing an ad" + (zoneId != null ? " in zone " + zoneId : ""));
            player = new GameObject("UnityAdsPlayer").AddComponent<AdPlayer>();
            player.options = options;
            player.shownAt = Time.frameCount;
        }

        // Plays the ad to its end over the next frame, then reports it.
        sealed class AdPlayer : MonoBehaviour
        {
            internal ShowOptions options;
            internal int shownAt;

            void Update()
            {
                if (Time.frameCount <= shownAt) return;
                player = null;
                Destroy(gameObject);
                if (options != null && options.resultCallback != null)
                    options.resultCallback(ShowResult.Finished);
            }
        }
    }
}
