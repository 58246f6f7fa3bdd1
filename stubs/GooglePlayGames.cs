// Stands in for the Google Play Games plug-in (PlayGamesPlatform, PlayGamesClientConfiguration):
// a sign-in service that, once activated, is the engine's Social.Active. Sign-in succeeds, SignOut
// signs out; while signed in it keeps the best score of each leaderboard and the progress of each
// achievement of its list. The list is the one the service's console holds: the host hands it in
// through PlayGamesPlatform.AchievementIds. Each report prints a line; the UIs print what they show.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        // The game's achievements, in order, as the service's console holds them (set by the host).
        public static string[] AchievementIds = new string[0];

        // When on, sign-in, sign-out and loads are printed too (reports always are).
        public static bool DebugLogEnabled { get; set; }

        private static PlayGamesClientConfiguration configuration;

        private bool signedIn;
        private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        private readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        private PlayGamesPlatform()
        {
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            // The configuration is kept only to be named in the activation log; its settings
            // change nothing here.
            configuration = config;
        }

        // Makes the service the active social platform; activating it again keeps the same one.
        public static PlayGamesPlatform Activate()
        {
            if (Social.Active is PlayGamesPlatform current)
                return current;
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            Log("activated" + (configuration == null ? " without a configuration" : ""));
            return platform;
        }

        public ILocalUser localUser => this;

        public bool authenticated => signedIn;

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds at once and with no prompt, whereas the plug-in's sign-in
            // may fail or be cancelled.
            signedIn = true;
            Log("signed in");
            callback?.Invoke(true);
        }

        public void SignOut()
        {
            signedIn = false;
            Log("signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!signedIn)
            {
                Debug.Log("GooglePlayGames: score " + score + " for leaderboard " + board + " refused, not signed in");
                callback?.Invoke(false);
                return;
            }
            if (!bestScores.TryGetValue(board, out long best) || score > best)
                bestScores[board] = best = score;
            Debug.Log("GooglePlayGames: score " + score + " reported to leaderboard " + board + ", best " + best);
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double percent, Action<bool> callback)
        {
            if (!signedIn)
            {
                Debug.Log("GooglePlayGames: achievement " + achievementID + " refused, not signed in");
                callback?.Invoke(false);
                return;
            }
            if (AchievementIds == null || Array.IndexOf(AchievementIds, achievementID) < 0)
            {
                Debug.Log("GooglePlayGames: achievement " + achievementID + " refused, not in the game's list");
                callback?.Invoke(false);
                return;
            }
            double now = Math.Max(Progress(achievementID), Math.Min(percent, 100.0));
            progress[achievementID] = now;
            Debug.Log("GooglePlayGames: achievement " + achievementID + " reported " + percent + "%, "
                      + (now >= 100.0 ? "completed" : "at " + now + "%"));
            callback?.Invoke(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] list = signedIn ? Achievements() : new IAchievement[0];
            Log("loaded " + list.Length + " achievements");
            callback?.Invoke(list);
        }

        public void ShowLeaderboardUI()
        {
            if (!SignedInToShow("leaderboards"))
                return;
            if (bestScores.Count == 0)
                Debug.Log("GooglePlayGames: leaderboards: no scores yet");
            foreach (var pair in bestScores)
                Debug.Log("GooglePlayGames: leaderboard " + pair.Key + ": best " + pair.Value);
        }

        public void ShowLeaderboardUI(string id)
        {
            if (!SignedInToShow("leaderboard " + id))
                return;
            Debug.Log("GooglePlayGames: leaderboard " + id + ": "
                      + (bestScores.TryGetValue(id, out long best) ? "best " + best : "no score yet"));
        }

        public void ShowAchievementsUI()
        {
            if (!SignedInToShow("achievements"))
                return;
            foreach (IAchievement a in Achievements())
                Debug.Log("GooglePlayGames: achievement " + a.id + ": " + (a.completed ? "completed" : "not completed"));
        }

        private IAchievement[] Achievements()
        {
            string[] ids = AchievementIds ?? new string[0];
            var list = new IAchievement[ids.Length];
            for (int i = 0; i < ids.Length; i++)
                list[i] = new Achievement(ids[i], Progress(ids[i]));
            return list;
        }

        private double Progress(string id) => progress.TryGetValue(id, out double p) ? p : 0.0;

        private bool SignedInToShow(string what)
        {
            if (!signedIn)
                Debug.Log("GooglePlayGames: " + what + " not shown, not signed in");
            return signedIn;
        }

        private static void Log(string message)
        {
            if (DebugLogEnabled)
                Debug.Log("GooglePlayGames: " + message);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            /// <summary>
            /// The builder has no options here, so every configuration is the same empty object.
            /// </summary>
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
