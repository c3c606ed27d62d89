// Stand-in for VoxelBusters Native Plugins: game services (available, but sign-in always refuses).
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope
    {
        ALL_TIME
    }

    public class LocalUser
    {
        /// <summary>How many times sign-in was asked for.</summary>
        public int AuthenticateCount;

        public bool IsAuthenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            AuthenticateCount++;
            onCompletion?.Invoke(false, "error");
        }
    }

    public class GameServices
    {
        public LocalUser LocalUser { get; } = new LocalUser();

        /// <summary>Every score report asked for, as "leaderboardId=score"; each is refused (not signed in).</summary>
        public readonly List<string> ScoreReports = new List<string>();
        /// <summary>Every leaderboard the game asked to show; each is refused (not signed in).</summary>
        public readonly List<string> LeaderboardsShown = new List<string>();

        public bool IsAvailable()
        {
            return true;
        }

        public void ReportScoreWithGlobalID(string globalId, long score, Action<bool, string> onCompletion)
        {
            ScoreReports.Add(globalId + "=" + score);
            onCompletion?.Invoke(false, "not signed in");
        }

        public void ShowLeaderboardUIWithGlobalID(string globalId, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
        {
            LeaderboardsShown.Add(globalId);
            onCompletion?.Invoke("not signed in");
        }
    }
}
