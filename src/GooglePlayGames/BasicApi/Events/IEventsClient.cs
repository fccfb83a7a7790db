namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Access to events and their associated data. Events represent metrics that can be updated
    /// outside the game. These metrics can be used to track the performance of the game without an
    /// app.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all visible events for the player.
        /// </summary>
        /// <param name="source">Whether to reload from the server or use the cache.</param>
        /// <param name="callback">Callback for when events are loaded. The request status
        /// will be <c>ResponseStatus.Success</c> if all events are succesfully loaded, will be
        /// <c>ResponseStatus.SuccessWithStale</c> if these events are loaded from a local cache
        /// and were unable to be refreshed from the network, or will be
        /// <c>ResponseStatus.NetworkError*</c> if there is an error communicating with the
        /// network. In the network error case, the events list will be null.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the specified event based on its identifier. If the requested event is hidden, and
        /// the player does not have any progress towards the event, the call will fail (returning
        /// <c>CommonStatusCodes.ERROR_INVALID_OPERATION</c>).
        /// </summary>
        /// <param name="source">Whether to refresh from the network or fetch from cache.</param>
        /// <param name="eventId">The identifier of the event to load.</param>
        /// <param name="callback">The callback to be invoked when the load completes. If the result
        /// code is
        /// <c>CommonStatusCodes.ERROR_INVALID_OPERATION</c>, then the event ID wasn't accessible and
        /// was ignored. Otherwise, the event data will be passed.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments an event by the specified amount. Application crashes when the number
        /// of steps in any frame exceeds an int (2,147,483,647).
        /// </summary>
        /// <param name="eventId">The event identifier to update.
        /// event should be incremented.</param>
        /// <param name="stepsToIncrement">The number of steps to increment by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
