// Stand-in for VoxelBusters Native Plugins: game services (available, but sign-in always refuses).
using System;

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope
    {
        ALL_TIME
    }

    public class LocalUser
    {
        public bool IsAuthenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            // Sign-in always fails at once in this stub, where the plugin would ask the platform's
            // game service.
            onCompletion?.Invoke(false, "error");
        }
    }

    public class GameServices
    {
        public LocalUser LocalUser { get; } = new LocalUser();

        public bool IsAvailable()
        {
            return true;
        }

        public void ReportScoreWithGlobalID(string globalId, long score, Action<bool, string> onCompletion)
        {
            onCompletion?.Invoke(false, "not signed in");
        }

        public void ShowLeaderboardUIWithGlobalID(string globalId, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
        {
            onCompletion?.Invoke("not signed in");
        }
    }
}
