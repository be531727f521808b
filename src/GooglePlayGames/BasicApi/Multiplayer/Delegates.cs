namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Helper delegate declaration for match-related operations.
    /// </summary>
    /// <param name="match">The associated <code>TurnBasedMatch</code> with the operation.</param>
    /// <param name="shouldAutoLaunch">If a device-supported dialog is already in progress when a
    /// match invite is accepted, call this to start a quick match.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
