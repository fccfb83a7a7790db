namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Indicates where the data will be loaded from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Load from either the local cache or the network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Load from the network only
        /// </summary>
        ReadNetworkOnly
    }
}
