// Stand-ins for the engine's service APIs: Social (a local sign-in and leaderboard kept in memory),
// Analytics (prints each event), and the Purchasing failure reasons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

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
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[game services] signed in as the local player");
                callback(true);
            }
        }

        static readonly LocalUser user = new LocalUser();
        static readonly List<long> scores = new List<long>();

        public static ILocalUser localUser => user;

        /// <summary>Succeeds only when signed in, and keeps the score.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) scores.Add(score);
            callback?.Invoke(user.authenticated);
        }

        public static void ShowLeaderboardUI() =>
            Console.WriteLine("[game services] leaderboard: " + (scores.Count == 0 ? "no scores yet" : string.Join(", ", scores.OrderByDescending(s => s))));

        internal static void Reset()
        {
            user.authenticated = false;
            scores.Clear();
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Unity's Analytics.CustomEvent returns an AnalyticsResult; this stub returns nothing and
        /// only prints the event.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine($"[analytics] {customEventName} " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value)));
    }
}

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
}
