// Stand-in for UnityEngine.Advertisements (Unity Ads): an ad is always ready and "shows" by
// printing; its result is Finished unless a test's own call set another for the next ad.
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
        static ShowResult s_eNextResult = ShowResult.Finished;

        internal static void Forget() { s_eNextResult = ShowResult.Finished; }

        /// <summary>Test call: the result of the next ad shown.</summary>
        public static void SetNextResultForTest(ShowResult result) { s_eNextResult = result; }

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = s_eNextResult;
            s_eNextResult = ShowResult.Finished;
            Console.WriteLine("[ads] rewarded video '" + placementId + "' shown: " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
