namespace OldMoatGames
{
    /// <summary>
    /// Path to the GIF file, used by the GifPlayer component.
    /// </summary>
    public enum GifPath
    {
        /// <summary>
        /// Base folder for the GIF path. CustomPath uses the path exactly as given.
        /// </summary>
        StreamingAssetsPath = 0,
        PersistentDataPath = 1,
        TemporaryCachePath = 2,
        CustomPath = 3,
    }

    /// <summary>
    /// Different states of the gif player.
    /// </summary>
    public enum GifPlayerState
    {
        /// <summary>
        /// Lifecycle of the player. Error and Disabled are terminal-style states apart from normal
        /// playback.
        /// </summary>
        PreProcessing = 0,
        Loading = 1,
        Stopped = 2,
        Playing = 3,
        Error = 4,
        Disabled = 5,
    }

}
