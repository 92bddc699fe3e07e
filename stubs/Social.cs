// Stand-in for Unity's Social API on its offline local platform (UnityEngine.SocialPlatforms), with
// no game service behind it: the local user signs in, scores and achievements are kept in memory,
// the UI calls print what is kept, and each call answers through its callback.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        /// <summary>
        /// Only Authenticate is declared here; Unity's ILocalUser also exposes authenticated,
        /// friends and the IUserProfile members such as userName.
        /// </summary>
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
        DateTime lastReportedDate { get; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback)
        {
            // Clears only the in-memory achievements and answers true at once; Unity's Game Center
            // platform resets the local user's achievements on Game Center itself.
            Social.achievements.Clear();
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                signedIn = true;
                callback(true);
            }
        }

        internal class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed => percentCompleted >= 100;
            public DateTime lastReportedDate { get; set; }
        }

        static bool signedIn;
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        internal static readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public static ILocalUser localUser { get; } = new LocalUser();

        // Scores and progress are kept only for a signed-in user.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn)
                scores[board] = score;
            callback(signedIn);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool kept = signedIn && !string.IsNullOrEmpty(achievementID);
            if (kept)
                achievements[achievementID] = new Achievement { id = achievementID, percentCompleted = progress, lastReportedDate = DateTime.Now };
            callback(kept);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback) => callback(achievements.Values.ToArray<IAchievement>());

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Achievements: " + string.Join(", ", achievements.Values.Select(a => a.id + " " + a.percentCompleted + "%")));
        }

        internal static void Reset()
        {
            signedIn = false;
            scores.Clear();
            achievements.Clear();
        }
    }
}
