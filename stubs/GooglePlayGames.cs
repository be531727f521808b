// Stand-in for the Google Play Games plug-in (sign-in, achievements and leaderboards), a sign-in
// service that is not rebuilt here. Sign-in answers success; a report made while signed out
// answers failure. Progress, unlocks and scores are kept in memory for the run and logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        bool signedIn;
        readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();

        class Score : IScore
        {
            public string userID { get; set; }
            public string formattedValue { get; set; }
            public DateTime date { get; set; }
        }

        /// <summary>Makes this platform Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            Log("activated");
            return Instance;
        }

        static void Log(string text) { Engine.Print("[play games] " + text); }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in succeeds at once and calls back before returning; the real plug-in signs in
            // asynchronously and can fail.
            signedIn = true;
            Log("signed in");
            callback(true);
        }

        public void SignOut()
        {
            signedIn = false;
            Log("signed out");
        }

        bool Refused(string what, Action<bool> callback)
        {
            if (signedIn) return false;
            Log(what + " failed: signed out");
            callback(false);
            return true;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Refused("achievement " + achievementID, callback)) return;
            Log("achievement " + achievementID + (progress >= 100 ? " unlocked" : " progress " + progress));
            callback(true);
        }

        public void IncrementAchievement(string achievementID, int count, Action<bool> callback)
        {
            if (Refused("achievement " + achievementID, callback)) return;
            steps.TryGetValue(achievementID, out int total);
            // Steps add up with no limit and never unlock the achievement; in Play Games an
            // incremental achievement unlocks once its steps reach the total set for it.
            steps[achievementID] = total + count;
            Log("achievement " + achievementID + " +" + count + " = " + (total + count));
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Refused("score " + score + " to " + board, callback)) return;
            if (!boards.ContainsKey(board)) boards[board] = new List<Score>();
            boards[board].Add(new Score { userID = "player", formattedValue = score + "", date = DateTime.Now });
            Log("score " + score + " to " + board);
            callback(true);
        }

        /// <summary>Answers with what this run reported to that board.</summary>
        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            callback(boards.TryGetValue(leaderboardID, out List<Score> list) ? list.ToArray() : new IScore[0]);
        }

        public void ShowAchievementsUI() { Log("achievements screen shown"); }
        public void ShowLeaderboardUI() { Log("leaderboard screen shown"); }
    }
}

// Types that src/GooglePlayGames names and never uses.
namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
    public class TurnBasedMatch { }
}
