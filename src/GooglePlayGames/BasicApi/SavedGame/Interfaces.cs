namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Represents a resolver for conflicts.  This will be passed to the handler.
    /// The handler then must choose which version to keep with this interface.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Resolve the conflict.  The chosenMetadata parameter must be one of 
        /// the two passed to the conflct handler - otherwise the operation will
        /// fail with unspecified behavior.
        /// </summary>
        /// <param name="chosenMetadata">The Metadata to resolve the conflict with.</param>
        void ChooseMetadata(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata chosenMetadata);
    }

    /// <summary>
    /// Interface for accessing the metadata associated with a saved game.
    /// This interface is read-only and cannot be edited.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Gets a value indicating whether this saved game is currently open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        bool IsOpen { get; }

        /// <summary>
        /// Gets the filename of the save.
        /// </summary>
        /// <value>The filename.</value>
        string Filename { get; }

        /// <summary>
        /// Gets the description of this save. The description is 
        /// set during commits and is an arbitrary string.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// A URL to the cover image of this saved game.
        /// 
        /// The data for the image will need to be downloaded separately.
        /// </summary>
        /// <value>The cover image URL.</value>
        string CoverImageURL { get; }

        /// <summary>
        /// Gets the duration of the play session associated with the saved game.
        /// </summary>
        /// <value>The total time played.</value>
        System.TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Gets the last modified timestamp of the saved game. This is stored in UTC.
        /// </summary>
        /// <value>The last modified timestamp.</value>
        System.DateTime LastModifiedTimestamp { get; }
    }
}
