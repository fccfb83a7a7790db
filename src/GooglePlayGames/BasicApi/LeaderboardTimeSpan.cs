namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The timespan to include scores for.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Scores from today only.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Scores from this week only.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// All time scores.
        /// </summary>
        AllTime = 3
    }
}
