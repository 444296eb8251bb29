// Stand-in for Unity Ads (UnityEngine.Advertisements). An ad service is not rebuilt: showing an ad says
// which one was shown and reports it watched to the end.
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
        static string gameId;
        public static bool isSupported => true;
        public static void Initialize(string gameId) { Advertisement.gameId = gameId; }
        public static bool IsReady() => IsReady("video");
        public static bool IsReady(string placementId) => gameId != null;
        public static void Show() => Show("video", null);
        public static void Show(ShowOptions showOptions) => Show("video", showOptions);
        public static void Show(string placementId, ShowOptions showOptions)
        {
            EngineLoop.Screen.WriteLine("[ad] " + placementId + " shown and watched to the end");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
