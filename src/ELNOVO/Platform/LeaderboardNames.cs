namespace ELNOVO.Platform
{
    /// <summary>
    /// Leaderboard ids handed to the game service.
    /// </summary>
    public class LeaderboardNames
    {
        public const string HIGH_SCORE = "YOUR_LEADERBOARD_ID";
    }
}
