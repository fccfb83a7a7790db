namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The visibility state of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Indicates that the requested event is not currently revealed to the
        /// player.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Indicates that the requested event is currently visible to the
        /// player.
        /// </summary>
        Revealed = 2
    }
}
