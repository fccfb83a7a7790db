namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Indicates where in the leaderboard to start when fetching scores.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Start with the top scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Start with the scores close to the current player.
        /// </summary>
        PlayerCentered = 2
    }
}
