// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ads exist. Never ready unless a
// test sets Advertisement.StandInReady; Show then reports Advertisement.StandInResult. Banner never loads.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public enum BannerPosition { BOTTOM_LEFT }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Test-only: makes every placement ready.</summary>
        public static bool StandInReady;
        /// <summary>Test-only: the result Show reports.</summary>
        public static ShowResult StandInResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) { }

        public static bool IsReady(string placementId) { return StandInReady; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(StandInReady ? StandInResult : ShowResult.Failed);
        }

        public static class Banner
        {
            public static bool isLoaded { get { return false; } }
            public static void SetPosition(BannerPosition position) { }
            public static void Show(string placementId) { }
            public static void Hide(bool destroy = false) { }
        }
    }
}
