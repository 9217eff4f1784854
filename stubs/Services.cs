// Stand-ins for the outside services the game calls through Unity: Unity Ads (Advertisement),
// Unity Analytics and the Social API of the game service (sign-in, achievements, leaderboard).
// None is rebuilt: each prints what a person would see and answers as the service would.
// Every ad is ready, as when each placement has loaded one, except the placements named in the
// setting ADS_UNREADY (comma-separated: rewardedVideo, video, interstitialVideo), read at each
// launch; tests set Advertisement.unready themselves.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        /// <summary>Every placement is ready unless ADS_UNREADY or a test names it here.</summary>
        public static readonly HashSet<string> unready = new HashSet<string>();

        public static bool IsReady(string placementId) { return !unready.Contains(placementId); }

        public static void Show(string placementId) { Show(placementId, null); }

        /// <summary>The ad is watched to its end.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Ad shown: " + placementId);
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> pairs = new List<string>();
            foreach (var pair in eventData) pairs.Add(pair.Key + "=" + pair.Value);
            Console.WriteLine("Analytics: " + customEventName + " {" + string.Join(", ", pairs) + "}");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    /// <summary>Sign-in always succeeds; reports and lists print one line.</summary>
    public static class Social
    {
        internal static bool signedIn;

        class LocalUser : ILocalUser
        {
            public bool authenticated { get { return signedIn; } }

            public void Authenticate(Action<bool> callback)
            {
                signedIn = true;
                Console.WriteLine("Game service: signed in");
                callback(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("Game service: achievement " + achievementID + " " + progress + "%");
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Game service: score " + score + " on " + board);
            callback(true);
        }

        public static void ShowAchievementsUI() { Console.WriteLine("Game service: achievements list"); }
        public static void ShowLeaderboardUI() { Console.WriteLine("Game service: leaderboard"); }
    }
}
