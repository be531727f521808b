namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate to invoke when an invitation is received while playing the game.
    /// The functionality here is limited for now to UI pop-ups on Android. Once
    /// iOS support is implemented, messages can be handed off to players there that way.
    /// </summary>
    /// <param name="invitation">The received invitation.</param>
    /// <param name="shouldAutoAccept">Informational flag as to whether or not to automatically
    /// accept this invitation.</param>
    public delegate void InvitationReceivedDelegate(
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
