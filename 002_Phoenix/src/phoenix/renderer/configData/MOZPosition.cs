namespace phoenix.renderer.configData
{
    /// Where the mouse-over zoom of a card prefers to appear, next to the card.
    public enum MOZPosition
    {
        /// <summary>
        /// The first value and MOZConfig's default.
        /// </summary>
        PreferRight,
        PreferCenter,
        PreferAbove
    }
}
