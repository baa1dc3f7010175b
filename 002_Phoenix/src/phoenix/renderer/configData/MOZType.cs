namespace phoenix.renderer.configData
{
    /// What the mouse-over zoom of a card shows: nothing, only the hangers, or the card without its hangers.
    public enum MOZType
    {
        /// <summary>
        /// As the first value, a new MOZConfig shows no zoom.
        /// </summary>
        None,
        HangersOnly,
        NoHangers
    }
}
