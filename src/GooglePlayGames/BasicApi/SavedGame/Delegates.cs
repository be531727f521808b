namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Handler for resolving conflicts.
    /// </summary>
    /// <param name="resolver">
    /// The resolver that can be used to choose which metadata is to be kept. If this is null, then both versions are already equal.
    /// </param>
    /// <param name="original">The server's metadata.</param>
    /// <param name="originalData"> The server's saved data</param>
    /// <param name="unmerged">The local user's changes. This also contains the contents of the conflict</param>
    /// <param name="unmergedData">The data of the local user's changes.</param>
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, 
                                           byte[] originalData, ISavedGameMetadata unmerged, 
                                           byte[] unmergedData);
}
