namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// The strategy to use when a new save game is pushed and there is already an existing version
    /// on the server.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Use the saved game that trackes the longest total playtime. The total playtime is determined
        /// by adding the total time played in each save game. For example, if game A has 4 hours of play time
        /// and was played yesterday, game B has 2 hours played today and has 5 hours of recorded time, 
        /// game A is kept since it has played the longest with a total of 6 hours of play time.
        /// </summary>
        UseLongestPlaytime = 0,

        /// <summary>
        /// Always use the current version on the server.
        /// </summary>
        UseOriginal = 1,

        /// <summary>
        /// Always use the pushed version.
        /// </summary>
        UseUnmerged = 2,
    }

    /// <summary>
    /// The source of the data to load.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Returns the version on the server unless there is a conflict or error.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Returns the version from the server.
        /// </summary>
        ReadNetworkOnly = 1,
    }

    /// <summary>
    /// This indicated the result of a FetchSavedGames request.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// The request was successful.
        /// This may not have actually found any saved games.  Check the list to make sure
        /// there are values.  If the list is empty, there are no saved games for the currently
        /// signed in player.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The request timed out.  Try again.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// There was an internal error.  Look at the logs for more information.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// The request hit an authentication error.  Try silently signing in again.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The request promised a valid return value but the native API returned null.
        /// </summary>
        BadInputError = -4
    }

    /// <summary>
    /// The result of the select UI.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// The user selected a saved game.
        /// </summary>
        SavedGameSelected = 1,

        /// <summary>
        /// The UI was shown, and the user closed it.
        /// </summary>
        UserClosedUI = 2,

        /// <summary>
        /// There was an internal error.  Look at the logs for more information.
        /// </summary>
        InternalError = -1,

        /// <summary>
        /// The operation timed out.  Try again.
        /// </summary>
        TimeoutError = -2,

        /// <summary>
        /// The request hit an authentication error.  Try silently signing in again.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The request promised a valid return value but the native API returned null. 
        /// </summary>
        BadInputError = -4
    }
}
