namespace phoenix.renderer.configData
{
    /// How a card is drawn: the full card, a tile of a list, a large tile, or a collection stack.
    public enum DisplayMode
    {
        /// <summary>
        /// The first value, and the default of PhoenixConfiguration.Mode.
        /// </summary>
        Detailed,
        Simple,
        Advanced,
        Collection
    }
}
