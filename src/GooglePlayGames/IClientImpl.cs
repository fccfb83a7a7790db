namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using UnityEngine;
    using GooglePlayGames.Native.PInvoke;
    using GooglePlayGames.Native.Cwrapper;
    using Types = GooglePlayGames.Native.Cwrapper.Types;
    using GooglePlayGames.Native;

    /// <summary>
    /// This interface should be implemented in every client library in order to get the client to
    /// work with Play Game Services.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// Creates the platform-specific super client used in this platform.
        /// </summary>
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        /// <summary>
        /// Creates the token client.
        /// </summary>
        /// <returns>The token client.</returns>
        /// <param name="playerId">Player identifier.</param>
        /// <param name="reset">https://developers.google.com/games/services/common/concepts/externalids
        /// </param>
        TokenClient CreateTokenClient(string playerId, bool reset);
    }
}
