namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    /// <summary>
    /// A delegate for handling invitations as they come in. The shouldAutoAccept parameter
    /// indicates that the plugin recommends auto-accepting the invitation.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
