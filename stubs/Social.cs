// Stands in for the engine's social API: UnityEngine.Social and the UnityEngine.SocialPlatforms
// interfaces. Every call goes to the active social platform. Until a platform is activated the
// active one is the engine's plain local platform, where nobody is signed in: sign-in answers
// false and reports fail.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        // Setting null puts the plain local platform back.
        public static ISocialPlatform Active
        {
            get { return active ??= new LocalPlatform(); }
            set { active = value; }
        }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback)
            => Active.ReportScore(score, board, callback);

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
            => Active.ReportProgress(achievementID, progress, callback);

        public static void LoadAchievements(Action<IAchievement[]> callback)
            => Active.LoadAchievements(callback);

        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();

        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }

    // The engine's own platform, active until another is: no account to sign in to.
    internal sealed class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public bool authenticated => false;

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social: no social platform active, sign-in failed");
            callback?.Invoke(false);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: score " + score + " for " + board + " not reported, nobody signed in");
            callback?.Invoke(false);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: achievement " + achievementID + " not reported, nobody signed in");
            callback?.Invoke(false);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
            => callback?.Invoke(new IAchievement[0]);

        public void ShowLeaderboardUI() => Debug.Log("Social: no leaderboard shown, nobody signed in");

        public void ShowAchievementsUI() => Debug.Log("Social: no achievements shown, nobody signed in");
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // An achievement as a platform hands it back: its id and how far it has got.
    internal sealed class Achievement : IAchievement
    {
        public Achievement(string id, double percentCompleted)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
        }

        public string id { get; }
        public double percentCompleted { get; }
        public bool completed => percentCompleted >= 100.0;
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // The scripts only name this namespace (Game Center is Apple's platform; not stood in for).
    internal static class GameCenterPlaceholder
    {
    }
}
