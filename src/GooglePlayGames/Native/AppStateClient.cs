using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Native
{
    /// <summary>
    /// Both calls answer through an OnStateLoadedListener, so updates report back the same way
    /// loads do.
    /// </summary>
    internal interface AppStateClient
    {
        /// <summary>
        /// Loads the state and invokes the given callback when it is available.
        /// </summary>
        void LoadState(int slot, GooglePlayGames.BasicApi.OnStateLoadedListener listener);

        /// <summary>
        /// Updates the state at the given slot with the byte[] given.
        /// </summary>
        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }
}
