// Stand-in for UnityEngine.Social, UnityEngine.SocialPlatforms and Google Play Games
// (GooglePlayGames, GooglePlayGames.BasicApi): the sign-in stand-in signs in; scores and
// achievement progress reported are kept, and the two "UI" calls print what was kept.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The platform in use; none until one is activated.</summary>
        public static ISocialPlatform Active { get; set; }

        static ISocialPlatform Platform
        {
            // With no platform active, every Social call throws here; Unity's Social.Active falls
            // back to a built-in platform instead of being empty.
            get { return Active ?? throw new InvalidOperationException("Social: no platform is active"); }
        }

        public static ILocalUser localUser { get { return Platform.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Platform.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Platform.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Platform.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Platform.ShowLeaderboardUI(); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using UnityEngine;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>Last score reported per board, and progress per achievement.</summary>
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        public bool authenticated { get; private set; }
        public ILocalUser localUser { get { return this; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds and calls back before returning; the real Play Games sign-in
            // runs asynchronously and can fail or be cancelled.
            authenticated = true;
            Console.WriteLine("[play games] signed in");
            callback(true);
        }

        public void SignOut()
        {
            authenticated = false;
            Console.WriteLine("[play games] signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            callback?.Invoke(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress[achievementID] = progress;
            callback?.Invoke(authenticated);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[play games] achievements:");
            foreach (KeyValuePair<string, double> p in Progress) Console.WriteLine("  " + p.Key + " " + p.Value + "%");
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[play games] leaderboards:");
            foreach (KeyValuePair<string, long> s in Scores) Console.WriteLine("  " + s.Key + " " + s.Value);
        }
    }
}
