namespace Moments
{
    /// <summary>
    /// Represents possible recorder states.
    /// </summary>
    public enum RecorderState
    {
        /// <summary>
        /// The current phase of the GIF recorder.
        /// </summary>
        Recording,
        Paused,
        PreProcessing
    }
}
