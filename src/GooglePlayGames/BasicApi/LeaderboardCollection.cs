namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The social circles to include leaderboard data for.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The public collection. This is all public leaderboard data relevant to
        /// the current player
        /// </summary>
        Public = 1,

        /// <summary>
        /// A social collection. This is the leaderboard data for the player and
        /// their social circle.
        /// </summary>
        Social = 2
    }
}
