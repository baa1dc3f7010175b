namespace solnerex.u5bundles.bundles
{
    /// <summary>
    /// Priority of the request given from the AssetManager, used on the command queue.
    /// </summary>
    public enum RequestPriority
    {
        /// <summary>
        /// Values are explicit; Low is 0, so default(RequestPriority) is Low.
        /// </summary>
        Low = 0, Normal=1, High=2, Dependency=3, FastLane = 99
    }
}
